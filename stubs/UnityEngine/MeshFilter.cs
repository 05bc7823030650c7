// Stand-in for UnityEngine.MeshFilter (the Unity engine can't be had here): holds the object's mesh.
// Reading mesh gives this filter its own copy of a shared mesh first (named "... Instance"; a copied filter
// shares it until it reads it).
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		Mesh _mesh;

		public Mesh sharedMesh
		{
			get { return _mesh; }
			set { _mesh = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (_mesh == null) { _mesh = new Mesh(); _mesh.m_Owner = this; }
				else if (_mesh.m_Owner != this)
				{
					string baseName = _mesh.name;
					_mesh = Instantiate(_mesh);
					_mesh.name = baseName + " Instance";
					_mesh.m_Owner = this;
				}
				return _mesh;
			}
			set { _mesh = value; if (value != null) value.m_Owner = this; }
		}
	}
}
