// Stand-in for the Unity engine's script attribute MultilineAttribute (the Unity engine can't be had here): it only marks.
namespace UnityEngine
{
	public sealed class MultilineAttribute : PropertyAttribute
	{
		public readonly int lines;
		public MultilineAttribute() { lines = 3; }
		public MultilineAttribute(int lines) { this.lines = lines; }
	}
}
