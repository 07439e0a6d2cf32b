// Stand-in for the Unity engine: assets. Nothing is loaded or drawn: the host makes them in code, e.g.
//     Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f))  (a blank sprite of that size)
//     AudioClip.Create("door", 44100, 1, 44100, false)                                  (a one-second silent clip)
namespace UnityEngine
{
    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; }
        public int height { get; }
    }

    // Nothing is drawn, so only the texture is kept.
    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Material : Object { }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { objName = name, samples = lengthSamples, frequency = frequency };
    }

    // A straight line between two keys, clamped outside them.
    public class AnimationCurve
    {
        float timeStart, valueStart, timeEnd, valueEnd;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

        public float Evaluate(float time)
        {
            if (time <= timeStart) return valueStart;
            if (time >= timeEnd) return valueEnd;
            return valueStart + (valueEnd - valueStart) * (time - timeStart) / (timeEnd - timeStart);
        }
    }
}
