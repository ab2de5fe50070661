/*
 * Registers its page as the only entry in the navigation history when it awakens, unless it
 * already is, hiding pages set before it. SwitchFirstPage re-seeds the history with this page when
 * a flow jumps to a branch.
 */
using UnityEngine;
using Fancy.UINavigation.Internal;

namespace Fancy.UINavigation
{
	/// <summary>
	/// 将此组件附加到UI Page Group的父对象上
	/// 当它启动时，会把它设置为第一个想要显示的View
	/// </summary>
	[RequireComponent(typeof(UIPageBehaviour))]
	public class UIFirstPage : MonoBehaviour
	{
		/// <summary>
		/// 当通过控制流程跳转到一个Branch（分支）时，会切换这个分支的第一页
		/// </summary>
		/// <param name="animated"></param>
		public void SwitchFirstPage(bool animated)
		{
			PageNavigation.SetFirstPage(GetComponent<UIPageBehaviour>(), animated);
		}

		private void Awake()
		{
			UIPageBehaviour page = GetComponent<UIPageBehaviour>();
			if (!PageNavigation.IsFirstPage(page))
			{
				// 一个Canvas下面可能有多个FirstPage，后设置的会清空历史并隐藏之前的页面
				// 不带animation
				PageNavigation.SetFirstPage(page, animated: false);
			}
		}
	}

}
