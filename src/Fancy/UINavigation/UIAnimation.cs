/*
 * Base for transition animations that subclasses implement with a start method taking a completion
 * callback and a Kill.
 */
using UnityEngine;

namespace Fancy.UINavigation
{
	public abstract class UIAnimation : MonoBehaviour
	{
		public delegate void AnimationDelegate();

		public abstract void StartAnimation(Transform target, CanvasGroup canvasGroup, AnimationDelegate onComplete);

		public abstract void Kill();
	}
}
