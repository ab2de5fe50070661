// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
// Nothing is drawn; these hold the settings that the scripts give them.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay
    }

    public class Canvas : Component
    {
        public RenderMode renderMode;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Component
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight
        }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
        public float matchWidthOrHeight;
        public ScreenMatchMode screenMatchMode;
    }

    public class GraphicRaycaster : Component
    {
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}
