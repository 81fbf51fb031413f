/*
 * Shows and hides a no-water panel under _root. Show activates the root and plays the enable
 * tweens. Hide only plays the disable tweens; the root is deactivated only by OnCompleteHide.
 * ShowForDuration chains show, wait and hide. Reset cancels a pending hide, rewinds both tween
 * sets and leaves the root active.
 */
using System.Collections;
using UnityEngine;

namespace Minigame.FireHelicopter
{

	public class UINoWater : MonoBehaviour 
	{
		[SerializeField]
		private GameObject			_root;
		[SerializeField]
		private UITweener[]			_enableAnimation;
		[SerializeField]
		private UITweener[]			_disableAnimation;

		void Awake() 
		{
			// The panel starts hidden.
			_root.SetActive(false);
		}

		public void ShowForDuration(float duration)
		{
			StartCoroutine(DoShowForDuration(duration));
		}

		private IEnumerator DoShowForDuration(float duration)
		{
			Show();
			yield return new WaitForSeconds(duration);
			Hide();
		}

		public void Show()
		{
			_root.SetActive(true);

			for(int i = 0; i < _enableAnimation.Length; i++)
			{
				_enableAnimation[i].Play();
			}
		}

		public void OnCompleteShow()
		{

		}

		public void Hide()
		{
			for(int i = 0; i < _disableAnimation.Length; i++)
			{
				_disableAnimation[i].Play();
			}
		}

		public void OnCompleteHide()
		{
			_root.SetActive(false);
		}

		public void Reset()
		{
			// Stopping an earlier ShowForDuration keeps its pending Hide from cutting a new
			// showing short.
			StopAllCoroutines();

			for(int i = 0; i < _enableAnimation.Length; i++)
			{
				_enableAnimation[i].ResetToBeginning();
			}

			for(int i = 0; i < _disableAnimation.Length; i++)
			{
				_disableAnimation[i].ResetToBeginning();
			}

			_root.SetActive(true);
		}
	}
}
