/*
 * Each "UI_NoStud" message shows all child sprites, broadcasts the NoStud UI sound, and hides the
 * sprites again after delay seconds. Display stops any running coroutine first, so a repeated
 * message restarts the full delay instead of letting an earlier timer hide the sprites early.
 */
using UnityEngine;
using System.Collections;

public class UINoStud : MonoBehaviour {
    UISprite[] m_sprite;

    public float delay = 2.0f;

    void Awake() {
        Messenger.AddListener("UI_NoStud", Display);
        m_sprite = gameObject.GetComponentsInChildren<UISprite>();
    }

    void Start() {
        Hide(true);
    }

    void OnDestroy() {
        Messenger.RemoveListener("UI_NoStud", Display);
    }
    
    private void Display() {
        StopAllCoroutines();
        StartCoroutine(NoStud());
    }

    private void Hide (bool e) {
        foreach (UISprite s in m_sprite) {
            s.enabled = !e;
        }
    }

    IEnumerator NoStud() {
        Hide(false);
        
        //Play sound
        Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.NoStud, MessengerMode.DONT_REQUIRE_LISTENER);

        yield return new WaitForSeconds(delay);
        Hide(true);
    }
}
