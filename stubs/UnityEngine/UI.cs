// Stand-in for the Unity engine: the UI: Canvas (UnityEngine) and Graphic, Image, Text (UnityEngine.UI).
// Nothing is drawn. A UI object's transform is a RectTransform (see GameObject.cs). A root Canvas is a screen-space
// overlay: at each frame's start (and when it is added) it is centred on the screen, scaled by scaleFactor and sized
// to the screen over scaleFactor, so its children's local positions are canvas units around the screen's centre and
// their world positions are screen pixels. A Canvas under another object is left where the host puts it.
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; } = 0;

        internal void Layout()
        {
            if (!(transform is RectTransform rt) || (object)rt.parentRef != null) return;
            float s = scaleFactor > 0f ? scaleFactor : 1f;
            rt.localScaleValue = new Vector3(s, s, s);
            rt.localRotationValue = Quaternion.identity;
            rt.localPositionValue = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
            rt.pivot = new Vector2(0.5f, 0.5f);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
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
