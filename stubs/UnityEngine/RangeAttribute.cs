// Stand-in for the Unity engine's script attribute RangeAttribute (the Unity engine can't be had here): it only marks.
namespace UnityEngine
{
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
