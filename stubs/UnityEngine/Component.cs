// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Searches this object, then its children in order; inactive objects are skipped unless
        /// includeInactive.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive = false) {
            if (!includeInactive && !gameObject.activeInHierarchy) {
                return default(T);
            }
            T component = GetComponent<T>();
            if (component != null) {
                return component;
            }
            foreach (Transform child in transform) {
                component = child.GetComponentInChildren<T>(includeInactive);
                if (component != null) {
                    return component;
                }
            }
            return default(T);
        }
    }

    /// <summary>
    /// Awake, Start, Update and OnDestroy are called as Unity does, by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        private bool _awoken;
        private bool _started;

        internal void AwakeOnce() {
            if (!_awoken) {
                _awoken = true;
                SendMessage("Awake");
            }
        }

        internal void StartOnce() {
            if (!_started) {
                _started = true;
                SendMessage("Start");
            }
        }

        internal void OnDestroyOnce() {
            // Only a script that woke gets OnDestroy
            if (_awoken) {
                _awoken = false;
                SendMessage("OnDestroy");
            }
        }

        /// <summary>
        /// An exception is logged, and the caller goes on.
        /// </summary>
        internal void SendMessage(string methodName) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
                MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
                if (method != null) {
                    try {
                        method.Invoke(this, null);
                    } catch (TargetInvocationException e) {
                        Debug.LogError(e.InnerException);
                    }
                    return;
                }
            }
        }
    }
}
