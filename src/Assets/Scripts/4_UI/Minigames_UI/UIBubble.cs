/*
 * Shows a speech bubble sprite for a chosen BubbleContent next to the scene's UITutorialAvatar.
 * SetContent picks the sprite name. When the sprite, bubble and avatar all exist, it sets the
 * avatar to Hey and runs Display. Display shows the sprite and bubble for duration seconds, then
 * hides them.
 */
using UnityEngine;
using System.Collections;

public class UIBubble : MonoBehaviour 
{
	private UITutorialAvatar m_avatar;
	private UISprite m_sprite;
	public UISprite bubble;

	private BubbleContent m_bubble;
	
	public float duration = 2f;
	
	private void Awake ()
	{
		m_avatar = FindObjectOfType (typeof(UITutorialAvatar)) as UITutorialAvatar;
		m_sprite = gameObject.GetComponent<UISprite> ();
	}
	
	private void Start ()
	{
		SetContent (m_bubble);
	}
	
	public void SetContent (BubbleContent content)
	{
		// Stopping first keeps an earlier Display from hiding the new content when its wait ends.
		StopAllCoroutines ();
		
		switch (content) {
		case BubbleContent.None:
			if (m_sprite) {
				m_sprite.enabled = false;
			}
			if (bubble) {
				bubble.enabled = false;
			}
			if (m_avatar) {
				m_avatar.SetPose (AvatarPose.None);
			}
			break;
		case BubbleContent.Minifig:
			if (m_sprite) {
				m_sprite.spriteName = "cityMinifig";
				m_sprite.MakePixelPerfect ();
			}
			if (m_sprite != null && bubble != null && m_avatar != null) {
				m_avatar.SetPose (AvatarPose.Hey);
				StartCoroutine (Display ());
			}
			break;
		case BubbleContent.Garage:
			if (m_sprite) {
				m_sprite.spriteName = "vehicleMinifig";
				m_sprite.MakePixelPerfect ();
			}
			if (m_sprite != null && bubble != null && m_avatar != null) {
				m_avatar.SetPose (AvatarPose.Hey);
				StartCoroutine (Display ());
			}
			break;
		}
	}
	
	private IEnumerator Display ()
	{
		m_sprite.enabled = true;
		bubble.enabled = true;
		yield return new WaitForSeconds (duration);
		m_sprite.enabled = false;
		bubble.enabled = false;
	}
}
