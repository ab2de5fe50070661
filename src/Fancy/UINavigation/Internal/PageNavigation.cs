/*
 * Keeps the page navigation history as a static stack: the top entry is the page in view, and
 * lower entries are deactivated through SetCovered. GoToPage covers the current top and shows the
 * new page. Without animation the page is pushed at once. With animation it is recorded as
 * animating and pushed only when its onPageDidShow event reaches OnPageDidShow. While any page is
 * animating, CanNavigate is false, which blocks GoToPage and every back operation guarded by
 * CanGoBack. SetFirstPage seeds or resets the stack with one page, and GoToPage expects at least
 * one entry because it peeks the top.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.UINavigation.Internal
{
	public static class PageNavigation
	{
		/// <summary>
		/// The bottom entry is the first page and the top entry is the current page; covered pages
		/// stay here while inactive.
		/// </summary>
		private static Stack<UIPageBehaviour> s_history = new Stack<UIPageBehaviour>();
		/// <summary>
		/// Holds the pages whose animated show has not finished; a single entry is enough to block
		/// navigation.
		/// </summary>
		private static HashSet<UIPageBehaviour> s_animatings = new HashSet<UIPageBehaviour>();
		/// <summary>
		/// Only one page can be pending at a time, because CanNavigate rejects a second GoToPage
		/// until OnPageDidShow clears this.
		/// </summary>
		private static UIPageBehaviour s_comingPage; // 只在有动画过渡时有用
		
		public static bool CanGoBack
		{
			// Needs two entries so that a page remains after popping: with only the first page in
			// history (count 1), this is false.
			get { return (s_history.Count > 1) && CanNavigate(); }
		}

		public static void GoToPage(UIPageBehaviour page, bool animated)
		{
			if (page == null)
			{
				Debug.Log("The UIPageBehaviour is null!");
				return;
			}

			if (!CanNavigate())
			{
				Debug.LogError("The page is animating! Can not go to new page: " + page.name);
				return;
			}

			if (page.IsShown())
			{
				Debug.LogWarning("The page is already shown! " + page.name);
				return;
			}

			// The old top is deactivated immediately, even when the new page animates in over it.
			s_history.Peek().SetCovered(true);

			if (animated)
			{
				// The listener is removed again in OnPageDidShow, so it handles exactly one
				// transition.
				page.onPageDidShow.AddListener(OnPageDidShow);
				MarkAnimating(page);
				s_comingPage = page;
			}
			else
			{
				// Pushed before Show is called, so the page is already the top when its show
				// starts.
				s_history.Push(page);
			}
			
			page.Show(animated);
		}

		public static bool GoBack(UIPageBehaviour current, bool animated)
		{
			if (!CanGoBack)
				return false;

			// Only the top page may request going back; any other caller is rejected with false.
			UIPageBehaviour top = s_history.Peek();
			if (top != current)
			{
				Debug.LogError("Error! The page requesting Goback is not the current page!");
				return false;
			}

			if (!top.CanHide)
				return false;

			top.Hide(animated);
			s_history.Pop();
			if (s_history.Count > 0)
			{
				top = s_history.Peek();
				top.SetCovered(false);
			}
			return true;
		}

		/// <summary>
		/// Example: history A,B,C,D with D on top and target B: D hides with the requested
		/// animation, C hides without animation, the loop stops at B, and B is uncovered.
		/// </summary>
		public static bool GoBackUntilPageOnTop(UIPageBehaviour targetPage, bool animated)
		{
			if (!s_history.Contains(targetPage))
			{
				Debug.LogError("Error! Target page is not in navigtion history!");
				return false;
			}

			UIPageBehaviour current = s_history.Peek();

			if (current == targetPage)
			{
				return true; // however, we still return true
			}

			if (!CanGoBack)
				return false;
		
			if (!current.CanHide)
				return false;

			current.Hide(animated);
			s_history.Pop();

			current = s_history.Peek();

			// Intermediate pages are hidden without animation; only the page that was on top
			// honours the animated flag.
			while (current != targetPage && s_history.Count > 0)
			{
				current.Hide(false);
				s_history.Pop();
				current = s_history.Peek();
			}

			if (current != null)
			{
				current.SetCovered(false);
			}

			return true;
		}

		public static void SetFirstPage(UIPageBehaviour page, bool animated = false)
		{
			if (s_history.Count != 0)
			{
				// 假如需要切换FirstPage，则从历史页面栈中清除全部的历史
				Debug.Log("Set new first page: " + page.name);
				while (s_history.Count > 0)
				{
					UIPageBehaviour upage = s_history.Pop();
					upage.Hide(animated: false);
				}
			}

			s_history.Push(page);

			// 这里page有可能是已经显示的，所以先确认一下它的显示状态
			if (!page.IsShown())
			{
				page.Show(animated);
			}
		}

		public static bool IsFirstPage(UIPageBehaviour page)
		{
			// True only when the page is the sole entry, so it is false once any page has been
			// pushed above it.
			return (s_history.Count == 1) && (s_history.Peek() == page);
		}

		public static void GoBackToFirstPage()
		{
			// Keeps only the bottom entry, hides the others without animation and uncovers it.
			while (s_history.Count > 1)
			{
				UIPageBehaviour upage = s_history.Pop();
				upage.Hide(animated: false);
			}
			if (s_history.Count > 0)
			{
				s_history.Peek().SetCovered(false);
			}
		}

		public static UIPageBehaviour GetPageOnTop()
		{
			if (s_history.Count > 0)
			{
				return s_history.Peek();
			}
			// Returns null for an empty history, before any first page is set.
			return null;
		}
		
		private static bool CanNavigate()
		{
			return s_animatings.Count == 0;
		}

		private static void MarkAnimating(UIPageBehaviour page)
		{
			// A duplicate mark is logged and leaves the set unchanged.
			if (s_animatings.Contains(page))
			{
				Debug.LogError("The page is already marked as animating! " + page.name);
				return;
			}
			s_animatings.Add(page);
		}

		private static void UnmarkAnimating(UIPageBehaviour page)
		{
			if (s_animatings.Contains(page))
			{
				s_animatings.Remove(page);
			}
			else
			{
				Debug.LogError("The page is not marked as animating! " + page.name);
			}
		}

		/// <summary>
		/// Completes an animated GoToPage: it detaches itself, unmarks the page so navigation is
		/// allowed again, then pushes the page as the new top.
		/// </summary>
		private static void OnPageDidShow()
		{
			if (s_comingPage != null)
			{
				s_comingPage.onPageDidShow.RemoveListener(OnPageDidShow);
				UnmarkAnimating(s_comingPage);
				
				s_history.Push(s_comingPage);
				s_comingPage = null;
			}
			else
			{
				Debug.LogError("Internal error! Coming page is null OnPageDidShow!");
			}
		}

		internal static void DumpHistory()
		{
			Debug.Log("Dump history: total " + s_history.Count);
			foreach (var page in s_history)
			{
				Debug.Log(page.name);
			}
		}
	}
}
