// Stand-in for UnityEngine.Resources (the Unity engine can't be had here): loads files from <dataPath>/Resources.
// A path names a file without its extension; the extension says what kind of object it becomes (text -> TextAsset,
// image -> Texture2D (or Sprite when asked), audio -> AudioClip, .mat -> Material, .ttf/.otf -> Font, .prefab -> an
// empty GameObject outside the scene that Instantiate copies, ...). A missing file, or one that isn't of the asked
// type, gives null. The same file and type give the same object again until Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		/// <summary>
		/// Assets are read as plain files from this folder on disk, whereas Unity loads the
		/// Resources assets that were built into the player.
		/// </summary>
		static string Root { get { return Application.dataPath + "/Resources"; } }

		static readonly Dictionary<string, string> s_Kinds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ ".png", "Texture2D" }, { ".jpg", "Texture2D" }, { ".jpeg", "Texture2D" }, { ".bmp", "Texture2D" }, { ".tga", "Texture2D" },
			{ ".psd", "Texture2D" }, { ".gif", "Texture2D" }, { ".tif", "Texture2D" }, { ".tiff", "Texture2D" }, { ".exr", "Texture2D" },
			{ ".wav", "AudioClip" }, { ".mp3", "AudioClip" }, { ".ogg", "AudioClip" }, { ".aif", "AudioClip" }, { ".aiff", "AudioClip" },
			{ ".mat", "Material" }, { ".shader", "Shader" }, { ".ttf", "Font" }, { ".otf", "Font" }, { ".fontsettings", "Font" },
			{ ".prefab", "GameObject" }, { ".anim", "AnimationClip" }, { ".controller", "RuntimeAnimatorController" },
			{ ".mp4", "MovieTexture" }, { ".mov", "MovieTexture" }, { ".ogv", "MovieTexture" }, { ".physicmaterial", "PhysicMaterial" },
			{ ".guiskin", "GUISkin" }, { ".mesh", "Mesh" }, { ".fbx", "GameObject" }, { ".obj", "GameObject" }
		};

		static Type KindOf(string file)
		{
			string kind;
			if (!s_Kinds.TryGetValue(Path.GetExtension(file), out kind)) return typeof(TextAsset);
			return typeof(Object).Assembly.GetType("UnityEngine." + kind) ?? typeof(TextAsset);
		}

		// the folder for a path's directory part, matched without regard to case
		static string FindDir(string relDir)
		{
			string dir = Root;
			if (!Directory.Exists(dir)) return null;
			foreach (string part in relDir.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; if (Path.GetFileName(d) == part) break; }
				if (next == null) return null;
				dir = next;
			}
			return dir;
		}

		static IEnumerable<string> Candidates(string path)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			int slash = path.LastIndexOf('/');
			string dir = FindDir(slash < 0 ? "" : path.Substring(0, slash));
			string name = slash < 0 ? path : path.Substring(slash + 1);
			if (dir == null || name.Length == 0) yield break;
			foreach (string f in Directory.GetFiles(dir))
			{
				if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) yield return f;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string f in Candidates(path))
			{
				Object o = LoadFile(f, systemTypeInstance);
				if (o != null) return o;
			}
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> r = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> r = new List<Object>();
			string dir = FindDir((path ?? "").Replace('\\', '/').Trim('/'));
			if (dir == null) return r.ToArray();
			foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
				Object o = LoadFile(f, systemTypeInstance);
				if (o != null) r.Add(o);
			}
			return r.ToArray();
		}

		static Object LoadFile(string file, Type want)
		{
			Type kind = KindOf(file);
			Type make;
			if (want.IsAssignableFrom(kind)) make = kind;
			else if (want.Name == "Sprite" && kind.Name == "Texture2D") make = want;
			else return null;
			string key = file + "|" + make.FullName;
			Object o;
			if (s_Cache.TryGetValue(key, out o) && o) return o;
			o = Create(make, file);
			if (o != null) { o.name = Path.GetFileNameWithoutExtension(file); s_Cache[key] = o; }
			return o;
		}

		static Object Create(Type make, string file)
		{
			byte[] bytes = File.ReadAllBytes(file);
			string name = Path.GetFileNameWithoutExtension(file);
			if (make == typeof(TextAsset)) return new TextAsset(bytes, name);
			// A prefab or model file gives only an empty GameObject named after the file, with no
			// children or components; in Unity the loaded prefab carries its whole saved
			// hierarchy.
			if (make == typeof(GameObject)) return new GameObject(name, true);
			if (make == typeof(GUISkin)) return GUISkin.FromText(System.Text.Encoding.UTF8.GetString(bytes));
			if (make.Name == "Sprite")
			{
				Object tex = Create(KindOf(file), file);
				MethodInfo create = make.GetMethod("Create", new[] { tex.GetType(), typeof(Rect), typeof(Vector2) });
				if (create == null) return null;
				int w = (int)GetNumber(tex, "width"), h = (int)GetNumber(tex, "height");
				// The sprite covers the whole texture with a centred pivot, and no import settings
				// are read; Unity builds the sprite from the texture's import settings, such as
				// its rect, pivot and pixels per unit.
				return (Object)create.Invoke(null, new object[] { tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f) });
			}
			// Other kinds, such as materials, audio clips and fonts, come out as new default
			// objects, because the file's bytes reach the object only through a LoadImage method
			// where the type has one; Unity returns the imported asset with its contents.
			Object o = New(make);
			if (o == null) return null;
			// an image's pixels go in through the texture's own LoadImage when it has one
			MethodInfo load = make.GetMethod("LoadImage", new[] { typeof(byte[]) });
			if (load != null)
			{
				try { load.Invoke(o, new object[] { bytes }); } catch (TargetInvocationException) { }
			}
			return o;
		}

		static Object New(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Object)Activator.CreateInstance(t, true);
			ConstructorInfo two = t.GetConstructor(new[] { typeof(int), typeof(int) });
			if (two != null) return (Object)two.Invoke(new object[] { 2, 2 });
			ConstructorInfo str = t.GetConstructor(new[] { typeof(string) });
			if (str != null) return (Object)str.Invoke(new object[] { "" });
			return null;
		}

		static float GetNumber(object o, string prop)
		{
			PropertyInfo p = o.GetType().GetProperty(prop);
			return p == null ? 0f : Convert.ToSingle(p.GetValue(o, null));
		}

		internal static void Reset() { s_Cache.Clear(); }
	}
}
