using UnityEngine;

/// <summary>
/// The camera's underwater screen effect (its shader tints and distorts the image); a cinematic turns it on and off at a frame.
/// </summary>
[ExecuteInEditMode]
public class UnderwaterEffect : ImageEffectBase {

    private void OnRenderImage(RenderTexture src, RenderTexture dest) {
        Graphics.Blit(src,dest,material);
    }
}
