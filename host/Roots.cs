// The scene's root objects, as a scene of the program would hold them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

static class Roots
{
	public static void Create(string[] projects)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 1f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();

		GameObject es = new GameObject("EventSystem");
		es.AddComponent<EventSystem>();

		// Main: made inactive so that its BlueProject is set before Awake runs (the engine fills
		// serialized fields before Awake). Found by name so the host builds without Main in the build.
		Type mainType = Type.GetType("Main, Assembly-CSharp");
		if (mainType == null)
		{
			Console.WriteLine("[Host] Main is not in Assembly-CSharp; the Main root is left out");
			return;
		}
		GameObject main = new GameObject("Main");
		main.SetActive(false);
		Component m = main.AddComponent(mainType);
		if (projects.Length > 0)
			mainType.GetField("BlueProject", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(m, projects);
		main.SetActive(true);
	}
}
