// Stand-in for UnityEngine.Terrain (the Unity engine can't be had here): a terrain that draws nothing.
namespace UnityEngine
{
	public class Terrain : Behaviour
	{
	}
}
