// Stand-in for UnityEngine.LightType (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }
}
