// Stand-in for UnityEngine.Material (the Unity engine can't be had here): a shader and its property values,
// kept by name ("_Color" is color, "_MainTex" mainTexture); a property exists once the shader names it or
// a value is set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader _shader;
		int _renderQueue = -1;
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		Dictionary<string, float> _floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();
		HashSet<string> _keywords = new HashSet<string>();
		internal Renderer m_Owner;

		public Material(Shader shader)
		{
			_shader = shader;
			_colors["_Color"] = Color.white;
			name = string.Empty;
		}

		public Material(Material source)
		{
			CopyFrom(source, true);
			name = source.name;
		}

		/// Material from shader text: the text isn't compiled, it only names the shader.
		public Material(string contents)
		{
			_shader = Shader.Find(contents);
			_colors["_Color"] = Color.white;
		}

		public Shader shader
		{
			get { return _shader; }
			set { _shader = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public int renderQueue
		{
			get { return _renderQueue >= 0 ? _renderQueue : (_shader != null ? _shader.renderQueue : 2000); }
			set { _renderQueue = value; }
		}

		public string[] shaderKeywords
		{
			get { return new List<string>(_keywords).ToArray(); }
			set { _keywords = new HashSet<string>(value ?? new string[0]); }
		}

		public bool HasProperty(string propertyName)
		{
			if (propertyName == null) return false;
			if (_shader != null && _shader.properties.Contains(propertyName)) return true;
			return _colors.ContainsKey(propertyName) || _floats.ContainsKey(propertyName) || _vectors.ContainsKey(propertyName) || _textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color value) { _colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return _colors.TryGetValue(propertyName, out c) ? c : default(Color); }
		public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return _floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 value) { _vectors[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { Vector4 v; return _vectors.TryGetValue(propertyName, out v) ? v : default(Vector4); }
		public void SetTexture(string propertyName, Texture value) { _textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return _textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { _offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return _offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { _scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return _scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }

		public void EnableKeyword(string keyword) { _keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return _keywords.Contains(keyword); }

		/// Nothing is drawn, so a pass is always ready.
		public bool SetPass(int pass) { return true; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			CopyFrom(mat, false);
		}

		void CopyFrom(Material source, bool withShader)
		{
			if (withShader) { _shader = source._shader; _renderQueue = source._renderQueue; }
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_vectors = new Dictionary<string, Vector4>(source._vectors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
			_keywords = new HashSet<string>(source._keywords);
		}

		internal override Object CloneInternal(Transform parent, bool worldPositionStays)
		{
			Material copy = (Material)base.CloneInternal(parent, worldPositionStays);
			copy.CopyFrom(this, true);
			copy.m_Owner = null;
			return copy;
		}
	}
}
