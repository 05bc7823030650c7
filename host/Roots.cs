// The scene's root objects, as a scene of the program would hold them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Roots
{
	public static void Create(string[] projects)
	{
		Cameras();

		GameObject es = new GameObject("EventSystem");
		es.AddComponent<EventSystem>();

		// The motion platform: GUIInitial fills the shared IMGUI styles, and "MainScript" (FuncPara.Main_GameObject)
		// carries the managers and the components the code finds on it.
		AddRoot("GUIInitial", "GUIInitial");
		AddRoot("MainScript", "FunctionManager", "MotionManager", "MotionCoroutine", "TeachWinow", "AssembleWinow",
			"ExamControl", "BasicOperate", "MyExamInfoManager", "RealColorMats", "HighlightingControl", "Transparent",
			"ArrowMark", "HighlightByChangeMatsControl", "PanelButton", "PanelManager", "PictureControler", "ExerciseTips", "PersistentMove", "PersistentRotate", "RobotMotion",
			"ToolSystem", "SystemConfiguratin", "TreeStructure", "ChooseGroup", "HierarchyMenu", "HidingMenu",
			"TestVedioCamera", "CPManager", "ReflectionManager", "TriggerManager", "MyAward", "TriggerSelectUI", "TroubleUI",
			"TroubleConfiguration", "CommunicationManager", "CaseIntro", "CaseIntroQuestion", "MySystemConfiguration", "WarningTips", "VariableTest");
		GameObject.Find("MainScript").AddComponent<AudioSource>();
		// The uGUI root that MotionCoroutine finds by name. The scene's panels under it are not written, so the
		// SketchUIManager that drives them is there switched off, as in a scene where it is unchecked.
		GameObject canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<SketchUIManager>().enabled = false;
		canvas.SetActive(true);

		// Main: made inactive so that its BlueProject is set before Awake runs (the engine fills
		// serialized fields before Awake).
		GameObject main = new GameObject("Main");
		main.SetActive(false);
		Main m = main.AddComponent<Main>();
		if (projects.Length > 0)
			m.BlueProject = projects;
		main.SetActive(true);
	}

	// The scene's camera rig that CameraObserver.Init looks up: "_Sketch" with its "Main Camera" (the scene's main
	// camera, followed in a case), "FocusCamera" (free first person), "Fakeman" walking with its "Scene_Camera" and
	// "WallCollider"; "CameraTrans", carried by the focus camera; and the picture-in-picture camera with its minmap.
	// All stay active for Init's lookups; the walker starts where the main camera stands, its camera off until
	// CameraTypeSet turns it on for the scene view.
	public static void Cameras()
	{
		Transform sketch = new GameObject("_Sketch").transform;
		GameObject cam = Child(sketch, "Main Camera", typeof(Camera), typeof(AudioListener), typeof(CameraControl));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 1f, -10f);
		Child(sketch, "FocusCamera", typeof(Camera), typeof(CameraControl));
		GameObject fakeman = Child(sketch, "Fakeman", typeof(CharactorMove));
		fakeman.transform.position = cam.transform.position;
		Child(fakeman.transform, "Scene_Camera", typeof(Camera)).GetComponent<Camera>().enabled = false;
		Child(sketch, "WallCollider");
		new GameObject("CameraTrans");
		new GameObject("PipCamera", typeof(Camera), typeof(minmap)).GetComponent<Camera>().enabled = false;
	}

	static GameObject Child(Transform parent, string name, params Type[] components)
	{
		GameObject child = new GameObject(name, components);
		child.transform.SetParent(parent, false);
		return child;
	}

	// A root with the named components of Assembly-CSharp; all are added before their Awake.
	static void AddRoot(string name, params string[] components)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		foreach (string component in components)
		{
			root.AddComponent(Type.GetType(component + ", Assembly-CSharp", true));
		}
		root.SetActive(true);
	}
}
