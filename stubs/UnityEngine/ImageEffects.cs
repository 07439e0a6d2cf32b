// Stand-in for the Unity engine: the Standard Assets camera image effects the game switches on and off. They are
// plain behaviours (enabled works) and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour { }

    public class ScreenOverlay : MonoBehaviour { }

    public class Antialiasing : MonoBehaviour { }

    public class ContrastEnhance : MonoBehaviour { }

    public class Twirl : MonoBehaviour
    {
        public float angle = 50f;
    }
}
