/*
 * Serves as the base popup, forwarding Open and Close to PopupNavigation. The queued variants pass
 * true and the immediate ones pass false, which the summary describes as waiting behind an open
 * popup versus opening at once. The data variants store their argument in uiData first.
 * backgroundColor is read by PopupBackground when it tints behind this popup. The lifecycle hooks
 * mirror the page class, except that onPopupWillShow passes the popup itself, and on hide
 * completion onPopupDidHide fires while the object is still active.
 */
using Fancy.UINavigation.Internal;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Fancy.UINavigation
{
	/// <summary>
	/// UIPopupBehaviour：所有弹窗的基类
	/// 为了更加灵活，这个类仅声明和实现了弹窗的基本功能，在派生类中可以添加额外的基于弹窗之上的功能。
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class UIPopupBehaviour : UIAnimationBehaviour
	{
		/// <summary>
		/// 弹窗专属数据，仅在OpenWithData时派发
		/// </summary>
		public object uiData;

		/// <summary>
		/// 是否使用共用的背景层
		/// </summary>
		[Tooltip("是否使用共用的背景层")]
		public bool needsBackground = true;

		/// <summary>
		/// 如果使用共用的背景层，可定制背景颜色
		/// </summary>
		[Tooltip("如果使用共用的背景层，可定制背景颜色")]
		public Color backgroundColor = new Color(0, 0, 0, 0.8f);

		/// <summary>
		/// 是否允许响应返回按钮事件
		/// </summary>
		[Tooltip("是否允许响应返回按钮事件")]
		public bool canHandleBackButton = false;

		public bool CanHide { get; set; } = true;

		/// <summary>
		/// A concrete Serializable subclass lets Unity serialize the generic event and show it in
		/// the inspector.
		/// </summary>
		[Serializable]
		public class UIPopupEvent : UnityEvent<UIPopupBehaviour> {}

		public UIPopupEvent onPopupWillShow;
		public UnityEvent onPopupDidShow;
		public UnityEvent onPopupWillHide;
		public UnityEvent onPopupDidHide;

		/// <summary>
		/// 在AniamationBehaviour.Show被调用的时候，首先会调用这个方法，然后如果
		/// 当前没有其他对话框正在显示，则正常走流程OnStartShowAnimating。
		/// 如果目前已经在弹框状态，则弹出队列在前弹窗显示结束时再弹出，直至队列为空。
		/// </summary>
		/// <param name="animated">是否带动画</param>
		public void Open(bool animated = true)
		{
			// The third argument true asks PopupNavigation to queue this popup.
			PopupNavigation.OpenPopup(this, animated, true);
		}

		/// <summary>
		/// 立即打开本弹窗
		/// </summary>
		/// <param name="animated">是否带动画</param>
		public void OpenImmediately(bool animated = true)
		{
			// The false argument skips the queue and opens immediately.
			PopupNavigation.OpenPopup(this, animated, false);
		}

		/// <summary>
		/// 打开本弹窗，并带有一定的参数，参数保存在uiData中
		/// </summary>
		/// <param name="data"></param>
		public void OpenWithData(object data, bool animated = true)
		{
			// The plain Open methods never reset uiData, so a value from an earlier OpenWithData
			// stays until replaced.
			uiData = data;
			PopupNavigation.OpenPopup(this, animated, true);
		}

		/// <summary>
		/// 立即打开本弹窗，并带有一定的参数，参数保存在uiData中
		/// </summary>
		/// <param name="data"></param>
		public void OpenImmediatelyWithData(object data, bool animated = true)
		{
			uiData = data;
			PopupNavigation.OpenPopup(this, animated, false);
		}

		/// <summary>
		/// 关闭弹窗，弹窗关闭后会自动显示下一个队首的弹窗
		/// 如果关闭失败，则会输出警告
		/// </summary>
		/// <param name="animated"></param>
		public void Close(bool animated = true)
		{
			// A refused close is only logged, and nothing is thrown.
			if (!PopupNavigation.ClosePopup(this, animated))
			{
				Debug.LogWarning("关闭弹窗失败: " + name);
			}
		}

		/// <summary>
		/// 判断系统中是否还有弹窗打开
		/// </summary>
		/// <returns></returns>
		public static bool HasOpeningPopup()
		{
			return PopupNavigation.HasPopupOpened;
		}

		/// <summary>
		/// 获取当前打开着的弹窗
		/// </summary>
		/// <returns></returns>
		public static UIPopupBehaviour GetCurrentOpeningPopup()
		{
			return PopupNavigation.CurrentOpeningPopup;
		}

		protected override void OnContentWillShow()
		{
			GetCanvasGroup().interactable = false;
			// Passing this lets one listener serve several popups and tell which one is showing.
			onPopupWillShow.Invoke(this);
		}

		protected override void OnContentDidShow()
		{
			GetCanvasGroup().interactable = true;
			onPopupDidShow.Invoke();
		}

		protected override void OnContentWillHide()
		{
			GetCanvasGroup().interactable = false;
			onPopupWillHide.Invoke();
		}

		protected override void OnContentDidHide()
		{
			onPopupDidHide.Invoke();
		}

		protected override void OnShowComplete()
		{
			_runningAnimation = null;
			OnContentDidShow();
		}

		protected override void OnHideComplete()
		{
			_runningAnimation = null;
			// Raised before deactivation, so onPopupDidHide listeners still see the object active.
			OnContentDidHide();
			gameObject.SetActive(false);
		}
	}
}
