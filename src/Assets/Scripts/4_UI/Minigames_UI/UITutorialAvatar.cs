/*
 * Switches a tutorial avatar sprite between poses. Each visible pose stops any earlier timer, sets
 * its sprite name and shows it for duration seconds before hiding it; None hides it at once.
 */
using UnityEngine;
using System.Collections;

public class UITutorialAvatar : MonoBehaviour
{
	UISprite m_sprite;
	AvatarPose m_pose;
	
	public float duration = 2f;
	
	void Awake ()
	{
		m_sprite = GetComponent<UISprite>();
	}
	
	void Start ()
	{
		SetPose(m_pose);
		// Display has already run up to its first wait inside SetPose, so hiding here keeps the
		// avatar hidden until SetPose is called again.
		m_sprite.enabled = false;
	}
	
	public void SetPose(AvatarPose pose)
	{
		StopAllCoroutines();
		
		switch (pose)
		{
		case AvatarPose.None:
			m_sprite.enabled = false;
			break;
		case AvatarPose.Hey:
			m_sprite.spriteName = "avatarHey";
			m_sprite.MakePixelPerfect();
			StartCoroutine(Display());
			break;
		case AvatarPose.GoodJob:
			m_sprite.spriteName = "avatarGoodJob";
			m_sprite.MakePixelPerfect();
			StartCoroutine(Display());
			break;
		case AvatarPose.Sorry:
			m_sprite.spriteName = "avatarSorry";
			m_sprite.MakePixelPerfect();
			StartCoroutine(Display());
			break;
		}
	}
	
	IEnumerator Display()
	{
		m_sprite.enabled = true;
		yield return new WaitForSeconds(duration);
		m_sprite.enabled = false;
	}
	
	
}
