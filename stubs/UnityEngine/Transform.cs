// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position and rotation only; scale is always one.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles {
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent, bool worldPositionStays) {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            _parent?.children.Add(this);
            if (worldPositionStays) {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// A transform with no parent throws here, because there is no parent list to search, while
        /// Unity gives a root's index among its scene's root objects; SetSiblingIndex below does
        /// the same on a root.
        /// </summary>
        public int GetSiblingIndex() {
            return _parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index) {
            _parent.children.Remove(this);
            _parent.children.Insert(index, this);
        }

        public Vector3 InverseTransformPoint(Vector3 position) {
            return Quaternion.Inverse(rotation) * (position - this.position);
        }

        public IEnumerator GetEnumerator() {
            return children.GetEnumerator();
        }

        internal void TakePlaceOf(Transform old) {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            _parent = old._parent;
            if (_parent != null) {
                _parent.children[_parent.children.IndexOf(old)] = this;
            }
            foreach (Transform child in old.children) {
                child._parent = this;
                children.Add(child);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}
