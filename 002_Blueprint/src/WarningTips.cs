/*
 * Keeps the dialog's state in static fields, so callers can open it without a reference to the
 * component. SetExcelTips fills in the message and centres the window, and OnGUI draws it each
 * frame while the flag is set. Call SetExcelTips after Start, because Start resets the message and
 * the position.
 */
using UnityEngine;


// 警告窗口
public class WarningTips : MonoBehaviour
{
	private static bool _warningTipsWindow;

	// 注册的反回
	private static WarningTips.CallbackFunction _callbackFunc = null;
	public delegate bool CallbackFunction();
	// 错误信息
	private static string _errorMsg;

	// 窗口的位置
	private static Rect inputRect;
	
	void Start ()
	{
		inputRect = new Rect(300f, 300f, 400f, 300f);
		_errorMsg = string.Empty;
	}

	public static void InitCallBack(CallbackFunction func)
	{
		_callbackFunc = func;
	}

	private bool CallBackFunction()
	{
		if(_callbackFunc != null)
		{
			return _callbackFunc();
		}
		return false;
	}

	public static void SetExcelTips(string errorMsg)
	{
		_errorMsg = errorMsg;
		// Centres the window using the size set in Start; for example, on a 1920x1080 screen x =
		// (1920 - 400) / 2 = 760 and y = (1080 - 300) / 2 = 390.
		inputRect.x = ( Screen.width - inputRect.width) / 2f;
		inputRect.y = ( Screen.height - inputRect.height) / 2f;
		_warningTipsWindow = true;
	}
	
	void OnGUI()
	{
		if(_warningTipsWindow)
		{
			GUI.skin = FuncPara.EditorSkin;
			// The returned rect is stored so that a drag moves the window on the next frame.
			inputRect = GUI.Window (61, inputRect, TipsWindow, "警告窗口");
			GUI.BringWindowToFront( 61 );
			GUI.skin = null;
		}
	}
	
	void TipsWindow(int WindowID)
	{
		GUI.skin.button.fontSize = 14;
		GUI.skin.label.fontSize = 14;
		if (GUI.Button(new Rect(inputRect.width - 50f, 25f, 20f, 20f), string.Empty, FuncPara.EditorSkin.customStyles[7]))
		{
			_warningTipsWindow = false;
		}
		
		GUI.skin.label.wordWrap = true;
		if (!PlatformLanguage.IsEnglish)
		{
			_errorMsg = GUI.TextArea (new Rect (30f, 60f, inputRect.width - 60f, 160f), _errorMsg);
		} 
		else
		{
			_errorMsg = GUI.TextArea (new Rect (30f, 60f, inputRect.width - 60f, 160f), _errorMsg);
		}
		if (!PlatformLanguage.IsEnglish)
		{
			if (GUI.Button (new Rect (35f, 230f, 100f, 35f), "重试"))
			{
				// The dialog closes only when the callback returns true, so with no callback
				// registered Retry leaves it open.
				_warningTipsWindow = !CallBackFunction();
			}
			if (GUI.Button (new Rect (inputRect.width - 135f, 230f, 100f, 35f), "取消"))
			{
				_warningTipsWindow = false;
			}
		}
		else
		{
			if (GUI.Button (new Rect (35f, 230f, 100f, 35f), "Retry"))
			{
				_warningTipsWindow = !CallBackFunction();
			}
			if (GUI.Button (new Rect (inputRect.width - 135f, 230f, 100f, 35f), "Cancel"))
			{
				_warningTipsWindow = false;
			}
		}
		// Called after the controls so the whole window can be dragged without taking their
		// clicks.
		GUI.DragWindow();
		
		
		GUI.skin = null;
	}
}
