// Stand-in for UnityEngine.QueryTriggerInteraction (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}
}
