/*
 * Adds a CameraFader to the main camera when none is cached and drives it. Start and Fader begin
 * from opposite fade values and fade the other way.
 */
using System.Collections;
using UnityEngine;
using Lorrorio.Core;

public class TransitionScene : MonoBehaviour
{
	private CameraFader m_fader;
	// Use this for initialization
	private IEnumerator Start ()
	{
		if (m_fader == null) {
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		if (m_fader) {
			m_fader.fade = 1;
			m_fader.FadeOverDuration(0, 1, true);
		}
		yield return new WaitForSeconds(1.0f);
	}
	
	public void Fader () {
		if (m_fader == null) {
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		if (m_fader) {
			m_fader.fade = 0;
			m_fader.FadeOverDuration(1, 1, false);
		}
	}
}
