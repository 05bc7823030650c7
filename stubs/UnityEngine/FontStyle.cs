// Stand-in for UnityEngine.FontStyle (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
