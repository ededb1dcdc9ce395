// Stand-in for the engine's standard image effects: camera effects that keep their settings and
// draw nothing. The Vehicles.Car namespace is only named by a `using`.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public enum BloomScreenBlendMode { Screen = 0, Add = 1 }
        public float bloomIntensity = 0.5f;
        public float bloomThreshold = 0.5f;
        public int bloomBlurIterations = 2;
        public BloomScreenBlendMode screenBlendMode = BloomScreenBlendMode.Add;
    }

    public class ColorCorrectionLookup : MonoBehaviour
    {
        public void Convert(Texture2D lut, string path) { }
    }
}

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour { }
}
