// Stands in for the standard assets' motion-blur image effect: a behaviour with no effect.
namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : UnityEngine.MonoBehaviour { }
}
