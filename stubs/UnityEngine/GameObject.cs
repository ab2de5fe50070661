// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool _active = true;

        public int layer;

        /// <summary>
        /// Set by the host on a prefab's root before adding its scripts: an asset outside the scene,
        /// with no callbacks, seen only through Instantiate.
        /// </summary>
        public bool isPrefab;

        public GameObject(string name) {
            this.name = name;
            Attach(typeof(Transform));
            s_all.Add(this);
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf {
            get { return _active; }
        }

        public bool activeInHierarchy {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            _active = value;
            AwakeAll();
        }

        public T GetComponent<T>() {
            return (T)(object)GetComponent(typeof(T));
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        private Component GetComponent(Type type) {
            return components.Find(component => type.IsInstanceOfType(component));
        }

        private Component AddComponent(Type type) {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(required.type) == null) {
                    AddComponent(required.type);
                }
            }
            Component component = Attach(type);
            if (component is MonoBehaviour behaviour && IsLive()) {
                behaviour.AwakeOnce();
            }
            return component;
        }

        /// <summary>
        /// Adds the component with no callback; a RectTransform takes the Transform's place.
        /// </summary>
        internal Component Attach(Type type) {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            CreateSerializedFields(component);
            if (component is RectTransform rectTransform) {
                rectTransform.TakePlaceOf(transform);
                components[0] = rectTransform;
            } else {
                components.Add(component);
            }
            return component;
        }

        /// <summary>
        /// Active in the scene: not an asset, not destroyed, active with all its parents.
        /// </summary>
        internal bool IsLive() {
            Transform root = transform;
            while (root.parent != null) {
                root = root.parent;
            }
            return !root.gameObject.isPrefab && !destroyed && activeInHierarchy;
        }

        /// <summary>
        /// Awake, once, for the scripts here and below that are now live.
        /// </summary>
        internal void AwakeAll() {
            if (!IsLive()) {
                return;
            }
            foreach (Component component in components.ToArray()) {
                (component as MonoBehaviour)?.AwakeOnce();
            }
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.AwakeAll();
            }
        }

        internal void DestroyNow() {
            if (destroyed) {
                return;
            }
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.DestroyNow();
            }
            foreach (Component component in components) {
                (component as MonoBehaviour)?.OnDestroyOnce();
            }
            transform.SetParent(null, false);
            foreach (Component component in components) {
                component.destroyed = true;
            }
            destroyed = true;
            s_all.Remove(this);
        }
    }
}
