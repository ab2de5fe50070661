/*
 * Provides a lazily created overlay canvas that outlives scene loads, so UI objects parented to it
 * persist. Instance builds it on first access. Create adds the Canvas, a CanvasScaler copied from
 * a scene canvas when one exists, and a GraphicRaycaster, then adds this component, whose Awake
 * registers the singleton and subscribes to sceneLoaded. Objects flagged through AddChild or
 * DestroyOnSceneLoad are destroyed at the next scene load. A second instance destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

namespace Fancy.UINavigation.Internal
{
	[RequireComponent(typeof(Canvas))]
	public class PersistentCanvas : MonoBehaviour
	{
		private static PersistentCanvas s_instance;
		/// <summary>
		/// Objects to destroy at the next scene load; the set is emptied on each load.
		/// </summary>
		private HashSet<GameObject> _destroyOnSceneLoad = new HashSet<GameObject>();

		public static PersistentCanvas Instance
		{
			get
			{
				if (s_instance == null)
				{
					// AddComponent inside Create runs Awake immediately on the new active object,
					// which assigns s_instance before the return below.
					Create();
				}
				return s_instance;
			}
		}

		public void AddChild(GameObject gameObject, bool destroyOnSceneLoad = false)
		{
			// With worldPositionStays false, the child keeps its local layout relative to the
			// canvas.
			gameObject.transform.SetParent(transform, worldPositionStays: false);
			if (destroyOnSceneLoad)
			{
				DestroyOnSceneLoad(gameObject);
			}
		}

		public void DestroyOnSceneLoad(GameObject go)
		{
			if (!_destroyOnSceneLoad.Contains(go))
			{
				_destroyOnSceneLoad.Add(go);
			}
		}

		public void DontDestroyOnSceneLoad(GameObject go)
		{
			if (_destroyOnSceneLoad.Contains(go))
			{
				_destroyOnSceneLoad.Remove(go);
			}
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			// Returning true removes every entry, so each flag applies to one scene load only;
			// entries already destroyed are skipped.
			_destroyOnSceneLoad.RemoveWhere(go =>
			{
				// when go can not be accessed, means it's already destroyed
				if (go != null)
				{
					Destroy(go);
				}
				return true;
			});
		}

		private static void Create()
		{
			// try to keep all settings from scene:
			CanvasScaler canvasScaler = FindObjectOfType<CanvasScaler>();

			GameObject go = new GameObject("Persistent Canvas");
			Canvas canvas = go.AddComponent<Canvas>();
			// currently only overlay mode supported
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;

			CanvasScaler ourCanvasScaler = go.AddComponent<CanvasScaler>();
			go.AddComponent<GraphicRaycaster>();

			if (canvasScaler == null)
			{
				// default settings:
				ourCanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
				// Uses the screen size at creation as the reference, giving a scale of 1 at that
				// size.
				ourCanvasScaler.referenceResolution = new Vector2(Screen.width, Screen.height);
			}
			else
			{
				// mirror settings from scene canvas
				ourCanvasScaler.uiScaleMode = canvasScaler.uiScaleMode;
				ourCanvasScaler.referenceResolution = canvasScaler.referenceResolution;
				ourCanvasScaler.matchWidthOrHeight = canvasScaler.matchWidthOrHeight;
				ourCanvasScaler.screenMatchMode = canvasScaler.screenMatchMode;
			}

			// Added last, so Awake runs after the canvas components exist.
			go.AddComponent<PersistentCanvas>();
		}
		
		private void Awake()
		{
			if (s_instance == null)
			{
				s_instance = this;
				DontDestroyOnLoad(gameObject);
				SceneManager.sceneLoaded += OnSceneLoaded;
			}
			else
			{
				// A duplicate removes its whole GameObject, not just this component.
				Destroy(gameObject);
			}
		}

		private void OnDestroy()
		{
			// Only the registered instance unsubscribes and clears the singleton.
			if (s_instance == this)
			{
				SceneManager.sceneLoaded -= OnSceneLoaded;
				s_instance = null;
			}
		}
	}
}
