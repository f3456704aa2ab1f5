/*
 * Serializable UnityEvent carrying a float, so float listeners can be wired in the Inspector.
 */
using UnityEngine.Events;


namespace MoreMountains.Tools
{
	[System.Serializable]
	public class AxisEvent : UnityEvent<float> {}
}
