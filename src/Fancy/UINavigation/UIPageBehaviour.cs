/*
 * Represents a full-screen page that forwards navigation requests to PageNavigation and reports
 * its lifecycle through four UnityEvents. The show and hide hooks turn CanvasGroup interaction off
 * from the start of a transition until a show completes, so input is blocked while animating. When
 * a hide completes, the object is deactivated before onPageDidHide fires. The static helpers query
 * the top of the shared history.
 */
using Fancy.UINavigation.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace Fancy.UINavigation
{
	/// <summary>
	/// 页面主要用于全屏的Canvas，不同的View之间以Navigation的方式切换
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class UIPageBehaviour : UIAnimationBehaviour
	{
		public UnityEvent onPageWillShow;
		public UnityEvent onPageDidShow;
		public UnityEvent onPageWillHide;
		public UnityEvent onPageDidHide;

		/// <summary>
		/// When false, GoBack and GoBackUntilThisPageOnTop fail without popping anything.
		/// </summary>
		public bool CanHide { get; set; } = true;

		/// <summary>
		/// 将此页面作为主页面
		/// </summary>
		/// <param name="animated"></param>
		public void SwitchToThisPage(bool animated = true)
		{
			PageNavigation.GoToPage(this, animated);
		}

		/// <summary>
		/// 回到上一个页面，以像素应用中回退键的效果
		/// </summary>
		public void GoBack(bool animated = true)
		{
			// A false result only logs a warning, covering a blocked navigation, a page that is
			// not on top, or CanHide being false.
			if (!PageNavigation.GoBack(this, animated))
			{
				Debug.LogWarning("返回上一页面出错: " + name);
			}
		}

		/// <summary>
		/// 回到上一个页面，直至本页面
		/// </summary>
		public void GoBackUntilThisPageOnTop(bool animated = true)
		{
			if (!PageNavigation.GoBackUntilPageOnTop(this, animated))
			{
				Debug.LogWarning("返回直至这个页面显示，出错: " + name);
			}
		}

		/// <summary>
		/// 返回当前处于显示状态的页面的组件，便于获取当前页面的引用
		/// </summary>
		/// <returns></returns>
		public static UIPageBehaviour GetPageOnTop()
		{
			return PageNavigation.GetPageOnTop();
		}

		/// <summary>
		/// 判断当前显示的页面是不是第一个页面
		/// </summary>
		/// <returns></returns>
		public static bool IsFirstPageOnTop()
		{
			UIPageBehaviour page = PageNavigation.GetPageOnTop();
			if (page != null)
			{
				return PageNavigation.IsFirstPage(page);
			}
			return false;
		}

		/// <summary>
		/// 判断当前是否可以返回到上一个页面
		/// </summary>
		/// <returns></returns>
		public static bool CanTopPageGoBack()
		{
			return PageNavigation.CanGoBack;
		}

		/// <summary>
		/// 让当前页面返回（只是内部调用了GtePageOnTop().GoBack()）
		/// </summary>
		/// <param name="animated"></param>
		public static void TopPageGoBack(bool animated = true)
		{
			// Expects a non-empty history, since GetPageOnTop yields null otherwise.
			GetPageOnTop().GoBack(animated);
		}

		internal void SetCovered(bool covered)
		{
			// Covering deactivates the whole object, so a covered page neither renders nor
			// receives input.
			gameObject.SetActive(!covered);
		}

		protected override void OnContentWillShow()
		{
			GetCanvasGroup().interactable = false;
			onPageWillShow.Invoke();
		}

		protected override void OnContentDidShow()
		{
			GetCanvasGroup().interactable = true;
			onPageDidShow.Invoke();
		}

		protected override void OnContentWillHide()
		{
			GetCanvasGroup().interactable = false;
			onPageWillHide.Invoke();
		}

		protected override void OnContentDidHide()
		{
			onPageDidHide.Invoke();
		}

		protected override void OnShowComplete()
		{
			_runningAnimation = null;
			OnContentDidShow();
		}

		protected override void OnHideComplete()
		{
			_runningAnimation = null;
			// Deactivates before raising the did-hide event; the popup class uses the opposite
			// order.
			gameObject.SetActive(false);
			OnContentDidHide();
		}
	}
}
