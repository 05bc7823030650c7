// Stand-in for UnityEngine.Flare (the Unity engine can't be had here): a lens flare asset.
namespace UnityEngine
{
	public class Flare : Object
	{
	}
}
