/*
 * Provides the shared full-screen tint placed directly behind a popup. FadeInAsBackground moves it
 * under the popup's parent, one sibling before the popup so it draws underneath, applies the
 * popup's backgroundColor and activates it; FadeOut deactivates it. Create builds a stretched
 * RectTransform object, and the required Image is added with the component, so Awake can cache it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fancy.UINavigation.Internal
{
	[RequireComponent(typeof(Image))]
	public class PopupBackground : MonoBehaviour
	{
		public static readonly Color START_COLOR = Color.clear;
		public const float DEFAULT_DURATION = 0.25f;

		private float _duration;
		private Image _image;

		public void FadeInAsBackground(UIPopupBehaviour popup)
		{
			// 由于background嫁接别处，需要保证它的Transform和传入的UIPopupBehaviour兼容
			Transform trans = popup.transform;
			Transform parent = trans.parent;

			if (transform.parent != parent)
			{
				transform.SetParent(parent, worldPositionStays: false);
			}
			
			// 确保background的Z伸要在被加背景的popup的Z伸之前，所以把之放到popup之前的一个兄弟位置
			int bgIndex = transform.GetSiblingIndex();
			int popupIndex = trans.GetSiblingIndex();
			// Example: background at index 2 and popup at 5; removing the background shifts the
			// popup to 4, so the background takes 4 and the popup ends at 5. If the background is
			// at 6 and the popup at 3, the background takes 3 and the popup moves to 4.
			if (bgIndex < popupIndex)
			{
				transform.SetSiblingIndex(popupIndex - 1);
			}
			else
			{
				transform.SetSiblingIndex(popupIndex);
			}

			// 应用设计师配色
			_image.color = popup.backgroundColor;

			gameObject.SetActive(true);
		}

		public void FadeOut()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 是否已经显示
		/// </summary>
		/// <returns></returns>
		public bool IsShown()
		{
			return gameObject.activeSelf;
		}

		internal static PopupBackground Create()
		{
			GameObject go = new GameObject("Popup Background");
			// Anchors 0 to 1 with zero offsets stretch it over the whole parent.
			RectTransform rctrans = go.AddComponent<RectTransform>();
			rctrans.anchorMin = Vector2.zero;
			rctrans.anchorMax = Vector2.one;
			rctrans.offsetMin = Vector2.zero;
			rctrans.offsetMax = Vector2.zero;

			return go.AddComponent<PopupBackground>();
		}

		private void Awake()
		{
			_image = GetComponent<Image>();
		}
	}
}
