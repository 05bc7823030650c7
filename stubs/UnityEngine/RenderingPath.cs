// Stand-in for UnityEngine.RenderingPath (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredLighting = 2,
		DeferredShading = 3
	}
}
