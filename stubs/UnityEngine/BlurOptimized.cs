// Stands in for UnityStandardAssets.ImageEffects.BlurOptimized (Unity's legacy image effects): only enabled is used; no effect.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour { }
}
