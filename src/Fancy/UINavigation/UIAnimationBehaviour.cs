using UnityEngine;

namespace Fancy.UINavigation
{
	/// <summary>
	/// Base for pages and popups: shows and hides the object, with an animation when one is set.
	/// </summary>
	public abstract class UIAnimationBehaviour : MonoBehaviour
	{
		public UIAnimation showAnimation;
		public UIAnimation hideAnimation;

		/// <summary>
		/// Cleared by the subclasses when the animation completes.
		/// </summary>
		protected UIAnimation _runningAnimation;

		public void Show(bool animated = true)
		{
			KillRunningAnimation();
			gameObject.SetActive(true);
			OnContentWillShow();
			Animate(animated ? showAnimation : null, OnShowComplete);
		}

		public void Hide(bool animated = true)
		{
			KillRunningAnimation();
			OnContentWillHide();
			Animate(animated ? hideAnimation : null, OnHideComplete);
		}

		public bool IsShown()
		{
			return gameObject.activeSelf;
		}

		public CanvasGroup GetCanvasGroup()
		{
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup == null)
			{
				canvasGroup = gameObject.AddComponent<CanvasGroup>();
			}
			return canvasGroup;
		}

		/// <summary>
		/// Without an animation, onComplete runs at once.
		/// </summary>
		private void Animate(UIAnimation animation, UIAnimation.AnimationDelegate onComplete)
		{
			if (animation != null)
			{
				_runningAnimation = animation;
				animation.StartAnimation(transform, GetCanvasGroup(), onComplete);
			}
			else
			{
				onComplete();
			}
		}

		private void KillRunningAnimation()
		{
			if (_runningAnimation != null)
			{
				_runningAnimation.Kill();
				_runningAnimation = null;
			}
		}

		protected abstract void OnContentWillShow();
		protected abstract void OnContentDidShow();
		protected abstract void OnContentWillHide();
		protected abstract void OnContentDidHide();
		protected abstract void OnShowComplete();
		protected abstract void OnHideComplete();
	}
}
