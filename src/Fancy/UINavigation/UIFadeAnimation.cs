using UnityEngine;

namespace Fancy.UINavigation
{
	/// <summary>
	/// Fades the canvasGroup's alpha from startAlpha to endAlpha over duration seconds.
	/// </summary>
	public class UIFadeAnimation : UIAnimation
	{
		public float startAlpha = 0.0f;
		public float endAlpha = 1.0f;
		public float duration = 0.25f;

		private CanvasGroup _canvasGroup;
		private AnimationDelegate _onComplete;
		private float _elapseTime;
		private bool _playing;

		public override void StartAnimation(Transform target, CanvasGroup canvasGroup, AnimationDelegate onComplete)
		{
			_canvasGroup = canvasGroup;
			_onComplete = onComplete;
			_elapseTime = 0.0f;
			_canvasGroup.alpha = startAlpha;
			_playing = true;
		}

		/// <summary>
		/// Stops where it is, without onComplete.
		/// </summary>
		public override void Kill()
		{
			_playing = false;
		}

		private void Update()
		{
			if (!_playing)
			{
				return;
			}

			_elapseTime += Time.deltaTime;
			_canvasGroup.alpha = Mathf.Lerp(startAlpha, endAlpha, _elapseTime / duration);
			if (_elapseTime >= duration)
			{
				_playing = false;
				_onComplete();
			}
		}
	}
}
