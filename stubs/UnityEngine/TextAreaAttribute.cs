// Stand-in for the Unity engine's script attribute TextAreaAttribute (the Unity engine can't be had here): it only marks.
namespace UnityEngine
{
	public class TextAreaAttribute : PropertyAttribute
	{
		public readonly int minLines;
		public readonly int maxLines;
		public TextAreaAttribute() { minLines = 3; maxLines = 3; }
		public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
	}
}
