using UnityEngine;

namespace Fancy.UINavigation.Test
{
	/// <summary>
	/// 把这个组件加到一个UI的Canvas上，它可以自动调整Canvas内元素的初始显示限制。
	/// 所有的Page类型在Canvas下都应该被置为隐藏状态，而所有的Popup类型应该处于显示状态。
	/// </summary>
	public class UITestCanvas : MonoBehaviour
	{
		private void Awake()
		{
			// Pages take precedence: popups are searched only when no page is found. Only the
			// first component found is shown, without animation.
			UIPageBehaviour page = GetComponentInChildren<UIPageBehaviour>(true);
			if (page != null)
			{
				// search in childeren for page-mode UI
				if (page.GetComponent<UIFirstPage>() == null)
				{
					// On a hidden page, Awake runs when Show below activates it, which registers
					// the page as first page.
					page.gameObject.AddComponent<UIFirstPage>();
				}
				page.Show(animated: false);
			}
			else
			{
				// search in childern for popup-mode UI
				UIPopupBehaviour popup = GetComponentInChildren<UIPopupBehaviour>();
				if (popup != null)
				{
					popup.Show(animated: false);
				}
			}
		}
	}
}
