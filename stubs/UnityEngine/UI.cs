// Stand-in for the Unity engine: the UI: Canvas (UnityEngine) and Graphic, Image, Text (UnityEngine.UI).
// Nothing is drawn. A UI object's transform is a RectTransform (see GameObject.cs); the host places the canvas on the
// screen, so the world positions of UI objects are screen pixels.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite { get; set; }

    }

    public sealed class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }
}
