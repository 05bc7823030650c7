/*
 * Holds one menu entry: its text in both languages, its folder, ID and child entries, and its
 * layout; XCorner and YCorner are offsets within the menu that SetRect turns into the screen
 * rectangle BtnRect.
 */
using UnityEngine;
using System.Collections.Generic;

public class HierarchyData
{
	// 按钮
	public Rect BtnRect = new Rect (0f, 0f, 100f, 35f);
	public bool Enabled;
	public bool HasArrow;
	public bool HasLine;

	public List<HierarchyData> ChildList = new List<HierarchyData> ();
	public HierarchyData ()
	{
	}

	public string ID {
		get;
		set;
	}

	public int HierarchyLevel {
		get;
		set;
	}

	public float BtnLength;
	public float XCorner;
	public float YCorner;

	public string DisplayStr {
		get;
		set;
	}

	public string ChineseDisplayStr {
		get;
		set;
	}

	public string EnglishDisplayStr{
		get;
		set;
	}

	public string FoldStr {
		get;
		set;
	}


	/// <summary>
	/// 设置坐标
	/// </summary>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	public void SetRect (float x, float y)
	{
		// Offsets (195, 35) with origin (100, 50) give (295, 85); width and height are left as the
		// layout set them.
		BtnRect.x = XCorner + x;
		BtnRect.y = YCorner + y;

	}



}
