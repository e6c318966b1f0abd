// Stand-ins for the Standard Assets image effects and the DigitalGlitches camera glitch: camera
// components that keep their values. Nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : MonoBehaviour { }

	public class VignetteAndChromaticAberration : MonoBehaviour
	{
		public float chromaticAberration = 0.2f;
	}
}

namespace DigitalGlitches
{
	public class CameraGlitch : MonoBehaviour
	{
		public float Intensity { get; set; } = 1f;
	}
}
