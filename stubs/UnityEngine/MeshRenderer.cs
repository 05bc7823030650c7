// Stand-in for UnityEngine.MeshRenderer (the Unity engine can't be had here): renders the MeshFilter's mesh (nothing is drawn).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
