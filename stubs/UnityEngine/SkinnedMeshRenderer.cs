// Stand-in for UnityEngine.SkinnedMeshRenderer (the Unity engine can't be had here): a renderer holding its own mesh.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform rootBone;
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;

		internal override Bounds LocalBounds(out bool hasMesh)
		{
			hasMesh = sharedMesh != null;
			return hasMesh ? sharedMesh.bounds : new Bounds();
		}

		public void BakeMesh(Mesh mesh)
		{
			if (mesh == null || sharedMesh == null) return;
			mesh.Clear();
			mesh.vertices = sharedMesh.vertices;
			mesh.normals = sharedMesh.normals;
			mesh.uv = sharedMesh.uv;
			mesh.subMeshCount = sharedMesh.subMeshCount;
			for (int i = 0; i < sharedMesh.subMeshCount; i++) mesh.SetTriangles(sharedMesh.GetTriangles(i), i);
		}
	}
}
