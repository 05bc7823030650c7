// Stand-in for UnityEngine.MeshCollider (the Unity engine can't be had here): the box of its mesh through the
// transform, or a unit box around the transform without a mesh.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		internal override Bounds ComputeBounds()
		{
			if (sharedMesh == null) return WorldBox(Vector3.zero, Vector3.one);
			Bounds b = sharedMesh.bounds;
			return WorldBox(b.center, b.size);
		}
	}
}
