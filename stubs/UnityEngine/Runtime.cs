// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host's part of the engine: it runs each frame.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> s_destroying = new List<GameObject>();

        /// <summary>
        /// Start where due, then Update, then the deferred destroys; the frame's input is then
        /// cleared.
        /// </summary>
        public static void RunFrame(float deltaTime) {
            Time.deltaTime = deltaTime;
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.s_all.ToArray()) {
                if (go.IsLive()) {
                    behaviours.AddRange(go.components.OfType<MonoBehaviour>());
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour.gameObject.IsLive()) {
                    behaviour.StartOnce();
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour.gameObject.IsLive()) {
                    behaviour.SendMessage("Update");
                }
            }
            foreach (GameObject go in s_destroying.ToArray()) {
                go.DestroyNow();
            }
            s_destroying.Clear();
            Input.EndFrame();
        }

        internal static void DestroyLater(GameObject go) {
            s_destroying.Add(go);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message) {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message) {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum KeyCode
    {
        B, D, E, F, L, M, R, S, U, X, Y, Z
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>
    /// The host sets each frame's input; a touch drives mouse button 0, as on a phone.
    /// </summary>
    public static class Input
    {
        private static Vector2? s_touch;
        private static bool s_mouseOnly;
        private static bool s_touchBegan;
        private static bool s_touchEnded;
        private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition {
            get { return s_touch.GetValueOrDefault(); }
        }

        public static bool GetMouseButtonDown(int button) {
            return button == 0 && s_touchBegan;
        }

        public static bool GetMouseButtonUp(int button) {
            return button == 0 && s_touchEnded;
        }

        public static Touch GetTouch(int index) {
            if (index != 0 || s_touch == null || s_mouseOnly) {
                throw new ArgumentException("Index out of bounds.");
            }
            return new Touch { position = s_touch.Value };
        }

        public static bool GetKeyDown(KeyCode key) {
            return s_keysDown.Contains(key);
        }

        /// <summary>
        /// For the host: where the finger is in the coming frame, or null once it is lifted.
        /// </summary>
        public static void SetTouch(Vector2? position) {
            SetPointer(position, false);
        }

        /// <summary>
        /// For the host: where the mouse is with button 0 held in the coming frame, or null once it
        /// is released; no touch is active.
        /// </summary>
        public static void SetMouse(Vector2? position) {
            SetPointer(position, true);
        }

        private static void SetPointer(Vector2? position, bool mouseOnly) {
            s_touchBegan = position != null && s_touch == null;
            s_touchEnded = position == null && s_touch != null;
            s_touch = position;
            s_mouseOnly = mouseOnly;
        }

        /// <summary>
        /// For the host: a key goes down in the coming frame.
        /// </summary>
        public static void PressKey(KeyCode key) {
            s_keysDown.Add(key);
        }

        internal static void EndFrame() {
            s_touchBegan = false;
            s_touchEnded = false;
            s_keysDown.Clear();
        }
    }
}
