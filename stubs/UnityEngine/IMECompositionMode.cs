// Stand-in for UnityEngine.IMECompositionMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum IMECompositionMode
	{
		Auto = 0,
		On = 1,
		Off = 2
	}
}
