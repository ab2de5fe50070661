// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// The scripts destroy only GameObjects; it is carried out at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            // A Component passed here throws InvalidCastException in this stub, whereas Unity's
            // Destroy removes that component.
            EngineLoop.DestroyLater((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target) {
            ((GameObject)target).keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object {
            foreach (GameObject go in GameObject.s_all) {
                T component = go.IsLive() ? go.GetComponent<T>() : null;
                if (component != null) {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Clones the whole hierarchy; references into it point at the clones, others stay.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, clones);
            foreach (var pair in clones) {
                if (pair.Key is Component) {
                    CopyFields(pair.Key, pair.Value, clones);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.AwakeAll();
            return copy;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> clones) {
            var copy = new GameObject(original.name);
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent, false);
            clones[original] = copy;
            foreach (Component component in original.components) {
                bool plainTransform = component == original.transform && !(component is RectTransform);
                clones[component] = plainTransform ? copy.transform : copy.Attach(component.GetType());
            }
            foreach (Transform child in original.transform) {
                Clone(child.gameObject, copy.transform, clones);
            }
            return copy;
        }

        private static void CopyFields(object original, object copy, Dictionary<Object, Object> clones) {
            // Copies each public instance field, NonSerialized ones included, and no private ones,
            // whereas Unity copies private fields marked SerializeField and skips NonSerialized
            // ones.
            foreach (FieldInfo field in original.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                // Serializable classes hold only runtime listeners here, so the clone keeps its new ones
                if (!IsSerializableClass(field.FieldType)) {
                    field.SetValue(copy, CloneValue(field.GetValue(original), clones));
                }
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> clones) {
            if (value is Object obj) {
                return clones.TryGetValue(obj, out Object clone) ? clone : obj;
            }
            if (value is Array array) {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; ++i) {
                    copy.SetValue(CloneValue(array.GetValue(i), clones), i);
                }
                return copy;
            }
            // Other references, such as a List, stay shared by the original and the clone, while
            // Unity gives the clone its own copy.
            return value;
        }

        /// <summary>
        /// As Unity's serializer does: public fields of serializable classes are created and arrays
        /// start empty.
        /// </summary>
        internal static void CreateSerializedFields(object target) {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                if (field.GetValue(target) != null) {
                    continue;
                }
                if (field.FieldType.IsArray) {
                    field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                } else if (IsSerializableClass(field.FieldType)) {
                    field.SetValue(target, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        private static bool IsSerializableClass(Type type) {
            return type.IsClass && type != typeof(string) && type != typeof(object)
                && type.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) {
            bool aIsNull = ReferenceEquals(a, null) || a.destroyed;
            bool bIsNull = ReferenceEquals(b, null) || b.destroyed;
            if (aIsNull || bIsNull) {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object exists) {
            return exists != null;
        }

        /// <summary>
        /// Compares references only, so a destroyed object does not Equals null here, unlike Unity,
        /// whose Equals agrees with ==.
        /// </summary>
        public override bool Equals(object other) {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject {
            // No Awake is sent here, unlike Unity, which calls a ScriptableObject's Awake on
            // creation.
            T instance = Activator.CreateInstance<T>();
            CreateSerializedFields(instance);
            return instance;
        }
    }
}
