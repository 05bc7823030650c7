/*
 * The blackboard's look, shared by the introduction windows: the board background (the blackboard
 * window style that GUIInitial fills) and the figure drawn beside the text.
 */
using UnityEngine;

public class Introduction
{
	/// <summary>
	/// 黑板背景样式
	/// </summary>
	public static GUIStyle _bgGUIStyle
	{
		get { return FuncPara.sty_BlackboardWindow; }
	}

	static Texture2D _bgtexLoaded;

	/// <summary>
	/// 黑板旁的人物图片
	/// </summary>
	public static Texture2D _bgtex
	{
		get
		{
			if (_bgtexLoaded == null)
				_bgtexLoaded = (Texture2D)Resources.Load("_Sketch/Texture/Blackboard/人物");
			return _bgtexLoaded;
		}
	}
}
