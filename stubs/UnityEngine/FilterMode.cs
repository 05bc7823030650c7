// Stand-in for UnityEngine.FilterMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
}
