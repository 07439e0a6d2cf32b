// Stand-in for the Unity engine: the built-in components the game uses: Camera, Collider2D (PolygonCollider2D,
// BoxCollider2D), SpriteRenderer, AudioSource and ParticleSystem. There is no renderer, no sound and no
// physics: these keep their values, and do the maths that the game reads back.
using System.Linq;

namespace UnityEngine
{
    // Orthographic only (orthographic is true by default): the view is 2 * orthographicSize world units high,
    // Screen.width / Screen.height times that wide, centred on the camera's position, looking along its forward (+z).
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled && cam.gameObjectRef.tagValue == "MainCamera") return cam;
                return null;
            }
        }

        // x and y in screen pixels; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width, (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    // A 2D collider. Its shape goes through the transform (position, rotation, scale) into world space, where
    // OverlapPoint tests x and y. A disabled collider or one on an inactive object overlaps nothing, as in Unity.
    public abstract class Collider2D : Behaviour
    {
        internal abstract Vector2[] LocalPath();

        Vector3[] WorldPath() => LocalPath().Select(p => transform.TransformPoint(p)).ToArray();

        // The world-space box around the shape (zero depth, at the transform's z).
        public Bounds bounds
        {
            get
            {
                Vector3[] points = WorldPath();
                var b = new Bounds(new Vector3(points[0].x, points[0].y, transform.position.z), Vector3.zero);
                foreach (Vector3 p in points) b.Encapsulate(new Vector3(p.x, p.y, transform.position.z));
                return b;
            }
        }

        // Even-odd rule.
        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            bool inside = false;
            Vector3[] path = WorldPath();
            for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
            {
                Vector3 a = path[i], b = path[j];
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] path = new Vector2[0];

        // The outline in local space (copied in, as Unity does).
        public Vector2[] points { set => path = (Vector2[])value.Clone(); }

        internal override Vector2[] LocalPath() => path;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] LocalPath()
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            return new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    // No sound is made. Play() starts it (if it has a clip and is active and enabled); it plays for the clip's length
    // (AudioClip.length, in unscaled time) or, with loop, until Stop(). With playOnAwake (the default, as in Unity) it
    // starts when it gets enabled (its Awake/OnEnable); disabling it stops it.
    public sealed class AudioSource : Behaviour
    {
        float volumeValue = 1f;
        bool playing = false;
        double playStart = 0.0;

        public AudioClip clip { get; set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTimeValue - playStart < clip.length);

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            playStart = Time.unscaledTimeValue;
        }

        public void Stop() { playing = false; }

        internal override object Send(string message)
        {
            if (message == "OnEnable" && playOnAwake) Play();
            if (message == "OnDisable") Stop();
            return null;
        }
    }

    // Emits nothing: Play() makes isPlaying true until Stop().
    public sealed class ParticleSystem : Component
    {
        bool playing = false;

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
