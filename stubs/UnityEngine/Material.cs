// Stand-in for UnityEngine.Material (the Unity engine can't be had here): a shader and its property values,
// kept by name ("_Color" is color, "_MainTex" mainTexture); a property exists once the shader names it or
// a value is set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader _shader;
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		Dictionary<string, float> _floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();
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

		public bool HasProperty(string propertyName)
		{
			if (propertyName == null) return false;
			if (_shader != null && _shader.properties.Contains(propertyName)) return true;
			// Unity answers from the shader's properties alone. This stub also counts any name
			// given a color, float, vector or texture. Every material built from a shader or
			// shader text starts with "_Color", so HasProperty("_Color") is true here even where
			// Unity's shader lacks it.
			return _colors.ContainsKey(propertyName) || _floats.ContainsKey(propertyName) || _vectors.ContainsKey(propertyName) || _textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color value) { _colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return _colors.TryGetValue(propertyName, out c) ? c : default(Color); }
		public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
		public void SetTexture(string propertyName, Texture value) { _textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return _textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { _offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { _scales[propertyName] = scale; }

		/// Nothing is drawn, so a pass is always ready.
		public bool SetPass(int pass) { return true; }

		void CopyFrom(Material source, bool withShader)
		{
			if (withShader) { _shader = source._shader; }
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_vectors = new Dictionary<string, Vector4>(source._vectors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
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
