/*
 * Resizes the application window through user32 calls, using monitor data from Windows Forms. The
 * flag-based constructor measures the span of every monitor's working area. It falls back to the
 * primary monitor's working area when there is one monitor or the flag is off. With exactly two
 * monitors it writes each monitor's horizontal share as a normalized viewport rect into
 * MultiScreenManager's static fields, then moves the window to the origin at the chosen size. The
 * index constructor instead fits the window to a single monitor's working area.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using UnityEngine;
using System;

public class MultiSceenSet
{
	#region 声明全局变量
	/// <summary>
	/// Index that selects the window style bits for GetWindowLong and SetWindowLong; WS_CAPTION is
	/// masked out of those bits to remove the title bar.
	/// </summary>
	private const int GWL_STYLE = -16;
	private const long WS_CAPTION = 12582912L;
	private System.Drawing.Rectangle _Rectangle;
	private int ScreenIndex;
	private System.Windows.Forms.Screen _Screen;
	#endregion
	#region 定义Windows API
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowPos", SetLastError = true)]
	private static extern bool SetWindowPos(System.IntPtr hWnd, System.IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
	
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MoveWindow")]
	private static extern bool MoveWindow(System.IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);


	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
	private static extern System.IntPtr GetActiveWindow();

	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
	private static extern int SendMessage(System.IntPtr hWnd, int Msg, int wParam, int lParam);

	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]//获取指定窗口属性
	private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

	// 函数名：SetWindowLong
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]//设置指定窗口属性
	private static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
	#endregion

	private System.IntPtr HWND_TOPMOST = new IntPtr(-1);
	private uint SWP_NOMOVE = 0x0002;
	private uint SWP_NOSIZE = 0x0001;
	/// <summary>
	/// Taken once when the object is constructed, so every later move or style change targets
	/// whichever window was active at that moment.
	/// </summary>
	private IntPtr hWnd = GetActiveWindow();
	/// <summary>
	/// 获取系统中显示屏的数量
	/// </summary>
	public int Screen_Count = 1;

	/// <summary>
	/// 全部显示器重构权限
	/// </summary>
	/// <param name="tmpUseMultiScreen">多屏开关</param>
	/// <param name="is_editor">is_editor模式标记</param>
	public MultiSceenSet(bool tmpUseMultiScreen, bool is_editor)
	{
		Screen_Count = ScreenInfoGet;

		// Starts as the span of all working areas; in the single-screen case it is replaced below
		// by the primary monitor's working area.
		Rectangle allScreenArea = AllScreenAreaGet();
		//单屏
		if (Screen_Count == 1 || !tmpUseMultiScreen)
		{
			for (var i = 0; i < ScreenInfoGet; i++)
			{
				if (System.Windows.Forms.Screen.AllScreens[i].Primary)
				{
					allScreenArea = System.Windows.Forms.Screen.AllScreens[i].WorkingArea;
					break;
				}
			}
		}
		//双屏
		else if (Screen_Count == 2)
		{
			for (var i = 0; i < ScreenInfoGet; i++)
			{
				Rectangle tmpScreenArea = System.Windows.Forms.Screen.AllScreens[i].WorkingArea;

				if (System.Windows.Forms.Screen.AllScreens[i].Primary)
				{
					// Example: a primary monitor at Left 0 and width 1920, a second one at Left
					// 1920 and width 1280, and a span of Left 0 and width 3200 give the main rect
					// x 0 and width 0.6 and the vice rect x 0.6 and width 0.4; y is always 0.
					MultiScreenManager._mainScreenRect = new Rect((tmpScreenArea.Left - allScreenArea.Left) * 1f / allScreenArea.Width, 0, tmpScreenArea.Width * 1f / allScreenArea.Width, tmpScreenArea.Height * 1f / allScreenArea.Height);
				}
				else
				{
					MultiScreenManager._viceScreenRect = new Rect((tmpScreenArea.Left - allScreenArea.Left) * 1f / allScreenArea.Width, 0, tmpScreenArea.Width * 1f / allScreenArea.Width, tmpScreenArea.Height * 1f / allScreenArea.Height);
				}

			}
		}

		//第一个摄像机区域
		MultiScreenManager._screenRect = new Rect(allScreenArea.Left, allScreenArea.Top, allScreenArea.Right - allScreenArea.Left, allScreenArea.Bottom - allScreenArea.Top);
		// The window is placed at (0,0) rather than at the chosen area's Left and Top; only the
		// size comes from the chosen area.
		MS_MoveWindow(0, 0, allScreenArea.Width, allScreenArea.Height);
		if (!is_editor)
		{
			// Clears only the caption bits of the current style and keeps all other bits; in the
			// editor the style is left alone.
			SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~((UInt32)WS_CAPTION));
		}
	}

	/// <summary>
	/// 单个显示器重构权限
	/// </summary>
	/// <param name="Index">显示器索引</param>
	public MultiSceenSet(int Index)
	{
		ScreenIndex = Index;

		Screen_Count = ScreenInfoGet;

		// Any index past the last monitor, or below zero, falls back to monitor 0.
		if (ScreenIndex > Screen_Count - 1)
		{
			ScreenIndex = 0;
		}
		else if (ScreenIndex < 0)
		{
			ScreenIndex = 0;
		}
		_Screen = System.Windows.Forms.Screen.AllScreens[ScreenIndex];
		ScrrenSet(_Screen);
	}

	/// <summary>
	/// 获取屏幕的并集尺寸（分辨率）
	/// </summary>

	private Rectangle AllScreenAreaGet()
	{
		// Left and top keep the smallest edge seen, right keeps the largest, and bottom keeps the
		// smallest bottom edge. Example: 0,0,1920x1040 and 1920,0,1280x984 give left 0, top 0,
		// right 3200, bottom 984, so the result is (0,0,3200,984).
		int left = 10000, top = 10000, bottom = 10000, right = 0;
		for (var i = 0; i < ScreenInfoGet; i++)
		{
			var screen = System.Windows.Forms.Screen.AllScreens[i];
			var area = screen.WorkingArea;
			if (area.Left < left)
			{
				left = area.Left;
			}
			if (area.Top < top)
			{
				top = area.Top;
			}
			if (area.Bottom < bottom)
			{
				bottom = area.Bottom;
			}
			if (area.Right > right)
			{
				right = area.Right;
			}
		}
		return new Rectangle(left, top, right - left, bottom - top);
	}
	/// <summary>
	/// 重构指定显示器权限
	/// </summary>
	/// <param name="_S">显示器对象</param>
	private void ScrrenSet(System.Windows.Forms.Screen _S)
	{
		_Rectangle = _S.WorkingArea;
		// Width and height are taken from the edge differences of the working area.
		MoveWindow(hWnd, _Rectangle.Left, _Rectangle.Top, _Rectangle.Right - _Rectangle.Left, _Rectangle.Bottom - _Rectangle.Top, true);
	}

	/// <summary>
	/// 移动游戏程序窗口大小，以及位置
	/// </summary>
	/// <param name="X">左上角X坐标</param>
	/// <param name="Y">左上角y坐标</param>
	/// <param name="cx">宽度</param>
	/// <param name="cy">高度</param>
	public bool MS_MoveWindow(int X, int Y, int cx, int cy)
	{
		return MoveWindow(hWnd, X, Y, cx, cy, true);
	}

	/// <summary>
	/// set window to TOPMOST
	/// </summary>
	/// <param name="X"></param>
	/// <param name="Y"></param>
	/// <param name="cx"></param>
	/// <param name="cy"></param>
	/// <returns></returns>
	public bool MS_SetWindowPos(int X, int Y, int cx, int cy)
	{
		// Both flags are set, so X, Y, cx and cy are ignored and only the z-order changes, to
		// topmost.
		return SetWindowPos(hWnd, HWND_TOPMOST, X, Y, cx, cy, SWP_NOSIZE + SWP_NOMOVE);
	}

	/// <summary>
	/// 显示器数量信息
	/// </summary>
	public int ScreenInfoGet
	{
		get
		{
			// The count is read anew on every access, so it follows monitors being added or
			// removed.
			return System.Windows.Forms.Screen.AllScreens.Length;
		}
	}
}
