// Stand-in for UnityEngine.SkinnedMeshRenderer (the Unity engine can't be had here): a renderer holding its own mesh.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		internal override Bounds LocalBounds(out bool hasMesh)
		{
			hasMesh = sharedMesh != null;
			return hasMesh ? sharedMesh.bounds : new Bounds();
		}
	}
}
