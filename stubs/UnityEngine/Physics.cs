// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction * (1 / (float)Math.Sqrt(direction.sqrMagnitude));
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>
    /// A box in its transform's space.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit on an active BoxCollider whose layer is in the mask.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = default(RaycastHit);
            bool hit = false;
            foreach (GameObject go in GameObject.s_all) {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !go.IsLive() || ((1 << go.layer) & layerMask) == 0) {
                    continue;
                }
                // Slab test in the box's space, keeping only hits nearer than the nearest so far
                Vector3 origin = box.transform.InverseTransformPoint(ray.origin) - box.center;
                Vector3 direction = Quaternion.Inverse(box.transform.rotation) * ray.direction;
                float enter = 0;
                float exit = maxDistance;
                for (int i = 0; i < 3; ++i) {
                    float near = (-box.size[i] * 0.5f - origin[i]) / direction[i];
                    float far = (box.size[i] * 0.5f - origin[i]) / direction[i];
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (enter <= exit) {
                    hit = true;
                    maxDistance = enter;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return hit;
        }
    }

    public class Camera : Component
    {
        private const double HalfFieldOfView = Math.PI / 6;

        public static Camera main {
            get { return FindObjectOfType<Camera>(); }
        }

        /// <summary>
        /// A perspective camera at its transform, 60 degrees of vertical field of view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) {
            float tan = (float)Math.Tan(HalfFieldOfView);
            float x = (2 * pos.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * pos.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Reads the layers list of the project's ProjectSettings/TagManager.asset; -1 when absent.
        /// </summary>
        public static int NameToLayer(string layerName) {
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
            int layer = -1;
            foreach (string line in File.ReadLines(path)) {
                string entry = line.Trim();
                if (entry == "layers:") {
                    layer = 0;
                } else if (layer >= 0 && entry.StartsWith("-")) {
                    if (entry.Substring(1).Trim() == layerName) {
                        return layer;
                    }
                    layer++;
                } else if (layer >= 0) {
                    break;
                }
            }
            return -1;
        }
    }
}
