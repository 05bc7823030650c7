/*
 * Finds the main and second cameras at startup. When multi-screen use is on, it builds a
 * MultiSceenSet, which resizes the window and fills the static rects. With exactly two monitors it
 * gives each camera its rect and records the main monitor's pixel width. GetScreenWidth returns
 * that width only after this two-monitor setup, and Unity's screen width otherwise.
 */
using UnityEngine;

public class MultiScreenManager : MonoBehaviour 
{
	public static bool _enableMultiScreen = false;

	[HideInInspector]
	public MultiSceenSet ms;
	private Camera _currentCamera;
	private Camera _viceCamera;
	public bool _useMultiScreen = true;

	public static Rect _screenRect;
	public static Rect _mainScreenRect;
	public static Rect _viceScreenRect;

	//宽度
	private static int _screenWidth = 768;

	//判断当前运行平台
	private bool _isEditor = false;

	private void Awake()
	{
		// Read in Awake so the value is ready before Start passes it to MultiSceenSet.
		_isEditor = Application.isEditor;
	}

	void Start() 
	{

		var mainCameraObj = FuncPara.MainCameraObj;
		// A missing camera or Camera component ends Start early, leaving the window, the cameras
		// and the static flags unchanged.
		if(mainCameraObj == null)
		{
			Debug.LogError("Main Camera在场景中找不到，请检查！");
			return;
		}
		else
		{
			_currentCamera = mainCameraObj.GetComponent<Camera>();
			if(_currentCamera == null)
			{	
				Debug.LogError("Main Camera物体上没有Camera组件，请检查！");
				return;
			}
		}

		var viceCameraObj = FuncPara.ExtendCamera;
		if(viceCameraObj == null)
		{
			Debug.LogError("Main Camera2在场景中找不到，请检查！");
			return;
		}
		else
		{
			_viceCamera = viceCameraObj.GetComponent<Camera>();
			if(_viceCamera == null)
			{	
				Debug.LogError("Main Camera2物体上没有Camera组件，请检查！");
				return;
			}
		}

		if(_useMultiScreen)
        {
			ms = new MultiSceenSet(_useMultiScreen, _isEditor);
			//多屏，且开启多屏标志
			if (ms.Screen_Count == 2 && _useMultiScreen)
			{
				_currentCamera.rect = _mainScreenRect;
				_viceCamera.enabled = true;
				_viceCamera.rect = _viceScreenRect;

				Debug.Log("主屏幕:" + _mainScreenRect + ",UI屏幕:" + _viceScreenRect + "," + _screenRect);
				
				_enableMultiScreen = true;

				// Example: a main rect width of 0.6 and a span width of 3200 give 1920.
				_screenWidth = (int)(_mainScreenRect.width * _screenRect.width);
			}
		}
		else
		{
			// Only this branch disables the second camera; with the flag on but not exactly two
			// monitors, its enabled state is left as it was.
			_viceCamera.enabled = false;

			_enableMultiScreen = false;
		}
	}

	//===================对外使用接口=============================
	public static int GetScreenWidth()
	{
		if(_enableMultiScreen)
		{
			return _screenWidth;
		}
		else
		{
			return Screen.width;
		}
	}
}
