// Stand-in for UnityEngine.Terrain (the Unity engine can't be had here): a terrain that draws nothing.
namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		public static Terrain activeTerrain { get; private set; }
		public bool drawTreesAndFoliage = true;
	}
}
