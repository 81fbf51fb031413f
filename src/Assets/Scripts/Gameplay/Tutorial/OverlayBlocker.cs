/*
 * Darkens a camera's image except for listed objects, which are rendered separately as a
 * passthrough. Before each frame it moves those objects and all their descendants onto
 * renderLayer, renders only that layer into a temporary texture with a hidden copy of the camera,
 * then restores their layers. OnRenderImage blits the frame through a material given darkness and
 * that texture, and FadeToDarkness animates darkness over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class OverlayBlocker : MonoBehaviour
{
    public List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// The layer the listed objects are moved to for the overlay pass; the default 8 gives a
    /// culling mask of 1 &lt;&lt; 8 = 256.
    /// </summary>
    public int renderLayer = 8;

    public float darkness = 0.6f;
    public Shader shader;

    GameObject _renderObj;
    Camera _renderCam;
    RenderTexture _renderTex;
    Material _material;

    List<int> _childLayers = new List<int>();

    public void AddObject(GameObject target)
    {
        objects.Add(target);
    }

    public void RemoveObject(GameObject target)
    {
        objects.Remove(target);
    }

    public void Clear()
    {
        objects.Clear();
    }

    void OnPreRender()
    {
        // The previous frame's texture is released and a new one is taken at the camera's current
        // pixel size, so resizing is followed.
        if (_renderTex)
        {
            RenderTexture.ReleaseTemporary(_renderTex);
            _renderTex = null;
        }
        _renderTex = RenderTexture.GetTemporary(
            (int)camera.pixelWidth, (int)camera.pixelHeight, 16, RenderTextureFormat.ARGB32
            );
        _renderTex.antiAliasing = 1;

        if (!_renderObj)
        {
            _renderObj = new GameObject("Overlay Camera");
            // Created once, hidden and not saved; disabled so it renders only through the explicit
            // Render call.
            _renderObj.hideFlags = HideFlags.HideAndDontSave;
            _renderCam = _renderObj.AddComponent<Camera>();
            _renderCam.enabled = false;
        }

        _renderCam.CopyFrom(camera);

        // Cleared to transparent so only the listed objects carry content in the passthrough
        // texture.
        _renderCam.backgroundColor = Color.clear;
        _renderCam.clearFlags = CameraClearFlags.SolidColor;
        _renderCam.targetTexture = _renderTex;
        _renderCam.depthTextureMode = DepthTextureMode.DepthNormals;
        _renderCam.cullingMask = (1 << renderLayer);

        _childLayers.Clear();
        for (int i = 0; i < objects.Count; i++)
        {
            if (!objects[i])
                continue;

            // Layers are recorded in GetComponentsInChildren order, inactive children included;
            // e.g. A with layers 0 and 5 and B with layer 9 give [0, 5, 9].
            foreach (Transform t in objects[i].GetComponentsInChildren<Transform>(true))
                _childLayers.Add(t.gameObject.layer);
            objects[i].SetLayerRecursively(renderLayer);
        }
        
        _renderCam.Render();

        int k = 0;
        // Restoring repeats the same skip and traversal so k walks _childLayers in recording
        // order; changing either loop alone would mismatch the layers.
        for (int i = 0; i < objects.Count; i++)
        {
            if (!objects[i])
                continue;

            foreach (Transform t in objects[i].GetComponentsInChildren<Transform>(true))
                t.gameObject.layer = _childLayers[k++];
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (_material == null)
        {
            if (null == shader)
            {
                // Falls back to a shader found by name when none is assigned.
                shader = Shader.Find("Hidden/Overlay");
            }
            _material = new Material(shader);
            _material.hideFlags = HideFlags.HideAndDontSave;
        }

        _material.SetFloat("_Darkness", darkness);
        _material.SetTexture("_Passthrough", _renderTex);

        Graphics.Blit(source, destination, _material);
    }

    protected virtual void OnDisable()
    {
        // Destroys the helper camera object and the material; both are recreated on demand.
        if (_renderObj) DestroyImmediate(_renderObj);
        if (_material) DestroyImmediate(_material);
    }

    public void FadeToDarkness(float toDarkness, float duration)
    {
        StartCoroutine(Fade(darkness, toDarkness, duration));
    }

    private IEnumerator Fade(float fromDarkness, float toDarkness, float duration)
    {
        float time = 0;
        while (time < duration)
        {
            // Lerps from the darkness at call time; fading 0.6 to 0 over 1 second gives 0.3 at
            // half a second. A duration of zero or less skips the loop and sets the target at
            // once.
            darkness = Mathf.Lerp(fromDarkness, toDarkness, time / duration);
            yield return 0;
            time += Time.deltaTime;
        }

        darkness = toDarkness;
    }
}
