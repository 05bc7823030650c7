// The host's input commands (see Program.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Commands
{
	public static void Run(string line)
	{
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		int frames = 1;
		switch (cmd)
		{
			case "frames": frames = int.Parse(arg, CultureInfo.InvariantCulture); break;
			case "key": Input.SetKeyDown(Key(arg)); break;
			case "hold": Input.HoldKey(Key(arg)); break;
			case "release": Input.ReleaseKey(Key(arg)); break;
			case "click": Click(Need(arg)); frames = 2; break;
			case "gui": GUIInput.PendingClick = arg; break;
			case "ui": if (!EventSystem.Click(Need(arg))) Console.WriteLine("[Host] ui: " + arg + " takes no click"); break;
			case "type": Type(arg); break;
			case "dump": Dump(); break;
			default: Console.WriteLine("[Host] unknown command: " + line); return;
		}
		EngineLoop.Run(frames);
	}

	static KeyCode Key(string name) { return Input.KeyFromName(name); }

	// the object with this path (root name first, '/' between names), active or not
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
		{
			if (root.name != parts[0]) continue;
			Transform t = parts.Length == 1 ? root.transform : root.transform.Find(path.Substring(parts[0].Length + 1));
			if (t != null) return t.gameObject;
		}
		return null;
	}

	static GameObject Need(string path)
	{
		GameObject g = Find(path);
		if (g == null) throw new ArgumentException("no object at path '" + path + "'");
		return g;
	}

	// the mouse goes to the object's screen point (its collider's centre, else its position) in the camera showing
	// the scene, and clicks there
	static void Click(GameObject g)
	{
		Camera cam = Shown();
		if (cam == null) throw new InvalidOperationException("no camera shows the scene");
		Collider c = g.GetComponent<Collider>();
		Vector3 p = c != null && c.enabled ? c.bounds.center : g.transform.position;
		Input.mousePosition = cam.WorldToScreenPoint(p);
		Input.ClickMouse(0);
	}

	// the camera showing the scene: of the enabled cameras on active objects, drawn by depth, the last full-screen one
	static Camera Shown()
	{
		Camera shown = null;
		foreach (Camera c in Camera.allCameras)
		{
			Rect r = c.rect;
			if (r.xMin <= 0f && r.yMin <= 0f && r.xMax >= 1f && r.yMax >= 1f) shown = c;
		}
		return shown;
	}

	// type <path> <text>: the longest leading words that name an object; else an IMGUI field's key and its text
	static void Type(string arg)
	{
		for (int i = arg.Length; i > 0; i--)
		{
			if (i < arg.Length && arg[i] != ' ') continue;
			GameObject g = Find(arg.Substring(0, i));
			if (g == null) continue;
			string text = i < arg.Length ? arg.Substring(i + 1) : "";
			if (!EventSystem.Type(g, text)) Console.WriteLine("[Host] type: " + arg.Substring(0, i) + " takes no text");
			return;
		}
		int sp = arg.IndexOf(' ');
		GUIInput.Type(sp < 0 ? arg : arg.Substring(0, sp), sp < 0 ? "" : arg.Substring(sp + 1));
	}

	// each object in hierarchy order: path, active flag, position, rotation (euler), scale, and any text it shows
	static void Dump()
	{
		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
			Dump(root.transform, root.name);
	}

	static void Dump(Transform t, string path)
	{
		StringBuilder b = new StringBuilder();
		b.Append(path).Append(" | ").Append(t.gameObject.activeInHierarchy ? "active" : "inactive")
			.Append(" | pos ").Append(V(t.position)).Append(" | rot ").Append(V(t.eulerAngles)).Append(" | scale ").Append(V(t.localScale));
		foreach (Component c in t.GetComponents<Component>())
		{
			PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
			if (p == null || p.PropertyType != typeof(string) || !p.CanRead) continue;
			b.Append(" | ").Append(c.GetType().Name).Append(" \"").Append(((string)p.GetValue(c, null) ?? "").Replace("\n", "\\n")).Append('"');
		}
		Console.WriteLine(b.ToString());
		foreach (Transform child in t) Dump(child, path + "/" + child.name);
	}

	static string V(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
	}
}
