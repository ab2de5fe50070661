using System.Collections.Generic;

namespace Fancy.UINavigation.Internal
{
	/// <summary>
	/// Popups shared by the whole UI: the open ones, the top last, and those queued to open once no
	/// popup is open.
	/// </summary>
	public static class PopupNavigation
	{
		private static List<UIPopupBehaviour> s_openings = new List<UIPopupBehaviour>();
		private static Queue<(UIPopupBehaviour popup, bool animated)> s_queue = new Queue<(UIPopupBehaviour, bool)>();
		private static PopupBackground s_background;

		public static bool HasPopupOpened
		{
			get { return s_openings.Count > 0; }
		}

		public static UIPopupBehaviour CurrentOpeningPopup
		{
			get { return HasPopupOpened ? s_openings[s_openings.Count - 1] : null; }
		}

		public static void OpenPopup(UIPopupBehaviour popup, bool animated, bool queued)
		{
			if (queued && HasPopupOpened)
			{
				s_queue.Enqueue((popup, animated));
				return;
			}

			s_openings.Add(popup);
			UpdateBackground();
			popup.Show(animated);
		}

		public static bool ClosePopup(UIPopupBehaviour popup, bool animated)
		{
			if (!s_openings.Contains(popup) || !popup.CanHide)
			{
				return false;
			}

			s_openings.Remove(popup);
			popup.Hide(animated);
			UpdateBackground();

			if (!HasPopupOpened && s_queue.Count > 0)
			{
				var next = s_queue.Dequeue();
				OpenPopup(next.popup, next.animated, false);
			}
			return true;
		}

		/// <summary>
		/// The shared background stands behind the top open popup that needs one, else it fades out.
		/// </summary>
		private static void UpdateBackground()
		{
			for (int i = s_openings.Count - 1; i >= 0; --i)
			{
				if (s_openings[i].needsBackground)
				{
					GetBackground().FadeInAsBackground(s_openings[i]);
					return;
				}
			}

			if (s_background != null)
			{
				s_background.FadeOut();
			}
		}

		/// <summary>
		/// Kept in the persistent canvas, and made again if a scene load destroyed it.
		/// </summary>
		private static PopupBackground GetBackground()
		{
			if (s_background == null)
			{
				s_background = PopupBackground.Create();
				PersistentCanvas.Instance.AddChild(s_background.gameObject);
			}
			return s_background;
		}
	}
}
