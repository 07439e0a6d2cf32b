// Stand-in for the Unity engine: the built-in components the game uses: Camera, Collider2D (PolygonCollider2D,
// BoxCollider2D), Renderer/SpriteRenderer, AudioSource and ParticleSystem. There is no renderer, no sound and no
// physics: these keep their values, and do the maths that the game reads back.
using System;
using System.Collections.Generic;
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
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; } = Vector2.zero;

        internal virtual IEnumerable<Vector2[]> LocalPaths() => Enumerable.Empty<Vector2[]>();

        IEnumerable<Vector3[]> WorldPaths()
        {
            Transform t = transform;
            Vector2 o = offset;
            return LocalPaths().Select(path => path.Select(p => t.TransformPoint(new Vector3(p.x + o.x, p.y + o.y, 0f))).ToArray());
        }

        // The world-space box around the shape (zero depth, at the transform's z).
        public Bounds bounds
        {
            get
            {
                Vector3[] points = WorldPaths().SelectMany(p => p).ToArray();
                var b = new Bounds(new Vector3(transform.position.x, transform.position.y, transform.position.z), Vector3.zero);
                if (points.Length == 0) return b;
                b = new Bounds(new Vector3(points[0].x, points[0].y, transform.position.z), Vector3.zero);
                foreach (Vector3 p in points) b.Encapsulate(new Vector3(p.x, p.y, transform.position.z));
                return b;
            }
        }

        // Even-odd rule over all paths, so a path inside another is a hole.
        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            bool inside = false;
            foreach (Vector3[] path in WorldPaths())
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector3 a = path[i], b = path[j];
                    if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
                }
            }
            return inside;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        // The first path, in local space (copied in and out, as Unity does).
        public Vector2[] points { get => (Vector2[])paths[0].Clone(); set => paths[0] = (Vector2[])(value ?? new Vector2[0]).Clone(); }

        public int pathCount
        {
            get => paths.Count;
            set { while (paths.Count < value) paths.Add(new Vector2[0]); if (value >= 1 && paths.Count > value) paths.RemoveRange(value, paths.Count - value); }
        }

        internal override IEnumerable<Vector2[]> LocalPaths() => paths;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override IEnumerable<Vector2[]> LocalPaths()
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            yield return new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; } = 0;
        public Material material { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        // The sprite's box (its size in pixels over pixelsPerUnit, around its pivot) through the transform.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds local = sprite.bounds;
                Vector3 lo = local.min, hi = local.max;
                var b = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(new Vector3(hi.x, lo.y, 0f)));
                b.Encapsulate(transform.TransformPoint(new Vector3(lo.x, hi.y, 0f)));
                b.Encapsulate(transform.TransformPoint(hi));
                return b;
            }
        }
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
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Clear() { }
    }
}
