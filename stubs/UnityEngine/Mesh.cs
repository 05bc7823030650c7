// Stand-in for UnityEngine.Mesh (the Unity engine can't be had here): real vertex and triangle data.
// The arrays are copied in and out; setting triangles or vertices keeps the bounds current, and
// RecalculateNormals averages the face normals at each vertex.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector4[] _tangents = new Vector4[0];
		Vector2[] _uv = new Vector2[0];
		Vector2[] _uv2 = new Vector2[0];
		Color[] _colors = new Color[0];
		List<int[]> _subMeshes = new List<int[]> { new int[0] };
		Bounds _bounds;
		internal MeshFilter m_Owner;

		public Mesh() { name = string.Empty; }

		public int vertexCount { get { return _vertices.Length; } }

		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set
			{
				_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public Vector3[] normals
		{
			get { return (Vector3[])_normals.Clone(); }
			set { _normals = Checked(value, _normals, "normals"); }
		}

		public Vector4[] tangents
		{
			get { return (Vector4[])_tangents.Clone(); }
			set { _tangents = Checked(value, _tangents, "tangents"); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = Checked(value, _uv, "uv"); }
		}

		public Vector2[] uv2
		{
			get { return (Vector2[])_uv2.Clone(); }
			set { _uv2 = Checked(value, _uv2, "uv2"); }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = Checked(value, _colors, "colors"); }
		}

		/// A per-vertex array must be empty or one entry a vertex; a wrong length is refused.
		T[] Checked<T>(T[] value, T[] current, string what)
		{
			if (value == null || value.Length == 0) return new T[0];
			if (value.Length != _vertices.Length)
			{
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return current;
			}
			return (T[])value.Clone();
		}

		/// All submeshes' triangles; setting them makes one submesh.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] t in _subMeshes) all.AddRange(t);
				return all.ToArray();
			}
			set
			{
				int[] t = value != null ? (int[])value.Clone() : new int[0];
				if (!CheckIndices(t)) return;
				_subMeshes = new List<int[]> { t };
				RecalculateBounds();
			}
		}

		public int subMeshCount
		{
			get { return _subMeshes.Count; }
			set
			{
				if (value < 0) return;
				while (_subMeshes.Count < value) _subMeshes.Add(new int[0]);
				while (_subMeshes.Count > value) _subMeshes.RemoveAt(_subMeshes.Count - 1);
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= _subMeshes.Count)
			{
				Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
				return;
			}
			int[] t = triangles != null ? (int[])triangles.Clone() : new int[0];
			if (!CheckIndices(t)) return;
			_subMeshes[submesh] = t;
			RecalculateBounds();
		}

		public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles != null ? triangles.ToArray() : null, submesh); }

		public int[] GetTriangles(int submesh)
		{
			if (submesh < 0 || submesh >= _subMeshes.Count) throw new IndexOutOfRangeException("Submesh index is out of bounds.");
			return (int[])_subMeshes[submesh].Clone();
		}

		public int[] GetIndices(int submesh) { return GetTriangles(submesh); }

		bool CheckIndices(int[] t)
		{
			if (t.Length % 3 != 0)
			{
				Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
				return false;
			}
			foreach (int i in t)
				if (i < 0 || i >= _vertices.Length)
				{
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + t.Length + ", VertexCount: " + _vertices.Length);
					return false;
				}
			return true;
		}

		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else if (channel == 1) uv2 = uvs.ToArray(); }

		public Bounds bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		public void Clear() { Clear(true); }

		public void Clear(bool keepVertexLayout)
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_tangents = new Vector4[0];
			_uv = new Vector2[0];
			_uv2 = new Vector2[0];
			_colors = new Color[0];
			for (int i = 0; i < _subMeshes.Count; i++) _subMeshes[i] = new int[0];
			_bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0) { _bounds = new Bounds(); return; }
			Bounds b = new Bounds(_vertices[0], Vector3.zero);
			for (int i = 1; i < _vertices.Length; i++) b.Encapsulate(_vertices[i]);
			_bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[_vertices.Length];
			foreach (int[] t in _subMeshes)
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 face = Vector3.Cross(_vertices[t[i + 1]] - _vertices[t[i]], _vertices[t[i + 2]] - _vertices[t[i]]);
					n[t[i]] += face;
					n[t[i + 1]] += face;
					n[t[i + 2]] += face;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			_normals = n;
		}

		public void RecalculateTangents() { }
		public void Optimize() { }
		public void MarkDynamic() { }
		public void UploadMeshData(bool markNoLongerReadable) { }

		internal override Object CloneInternal(Transform parent, bool worldPositionStays)
		{
			Mesh copy = (Mesh)base.CloneInternal(parent, worldPositionStays);
			copy.m_Owner = null;
			copy._subMeshes = new List<int[]>();
			foreach (int[] t in _subMeshes) copy._subMeshes.Add((int[])t.Clone());
			copy._vertices = (Vector3[])_vertices.Clone();
			copy._normals = (Vector3[])_normals.Clone();
			copy._tangents = (Vector4[])_tangents.Clone();
			copy._uv = (Vector2[])_uv.Clone();
			copy._uv2 = (Vector2[])_uv2.Clone();
			copy._colors = (Color[])_colors.Clone();
			return copy;
		}
	}
}
