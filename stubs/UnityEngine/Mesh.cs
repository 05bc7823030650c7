// Stand-in for UnityEngine.Mesh (the Unity engine can't be had here): real vertex and triangle data.
// The arrays are copied in and out; setting triangles or vertices keeps the bounds current.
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

		/// <summary>
		/// Only stored here. Unity refuses more than 65535 vertices while indexFormat is UInt16 and
		/// logs an error, but this stub checks no vertex count against the format.
		/// </summary>
		public Rendering.IndexFormat indexFormat { get; set; }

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

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = Checked(value, _uv, "uv"); }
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

		public Bounds bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		public void Clear() { Clear(true); }

		/// <summary>
		/// keepVertexLayout is ignored here. In Unity, passing false also resets the mesh's vertex
		/// attribute layout, while this stub empties the same arrays either way.
		/// </summary>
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
