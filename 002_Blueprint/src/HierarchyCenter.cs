/*
 * Builds and draws a cascading IMGUI menu from spreadsheet rows. Init clears all state, reads
 * columns A to E and passes each row to DataInit. DataInit links the row under its parent ID,
 * measures its label with the GUIText, and lays it out next to its siblings and parent. Init then
 * copies the task folders found under the "Case" entry into the static lists. SetActive places the
 * menu at a screen point and shows only the top level; OnGUI, called every GUI event, draws
 * enabled entries, opens children on hover and hides the menu on a click. Clicking a leaf, or
 * calling Action with a folder name, reaches FunctionManager.Hierarchy through BtnTrigger.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HierarchyCenter
{
	#region 私有变量

	// 显示层级
	private bool _isHierarchyOn;
	// GUIStyle
	private GUIStyle sty_HierarchyBg = new GUIStyle ();
	/// <summary>
	/// Style for entries that have neither children nor a folder; its textures are loaded only by
	/// the second constructor.
	/// </summary>
	private GUIStyle sty_HierarchyBg_Black = new GUIStyle ();
	private GUIStyle sty_HierarchyArrow = new GUIStyle ();
	private GUIStyle sty_HierarchyLine = new GUIStyle ();
	// 层级菜单尺寸参数
	private float HEIGHT = 35f;
	/// <summary>
	/// Button width is Str_Start_X + label width + Str_End_X, so a label measured at 120 px gives
	/// 35 + 120 + 40 = 195.
	/// </summary>
	private float Str_Start_X = 35f;
	private float Str_End_X = 40f;
	private float Str_Height = 8f;
	/// <summary>
	/// The arrow is an Arrow_Size square, placed Arrow_Start_X in from the button's right edge and
	/// Arrow_Height down from its top.
	/// </summary>
	private float Arrow_Start_X = 20f;
	private float Arrow_Height = 13.5f;
	private float Arrow_Size = 8f;
	/// <summary>
	/// The separator is inset Line_Start_X on both sides and sits Line_Height above the row's
	/// bottom edge.
	/// </summary>
	private float Line_Start_X = 3f;
	private float Line_Height = 6f;

	// 字体相关
	private GUIStyle sty_LabelFont;
	/// <summary>
	/// Used only as a measuring tool: DataInit sets its text and reads its screen width, so it must
	/// exist before Init runs.
	/// </summary>
	public GUIText HierarchyText;

	// 层级相关数据字典
	private Dictionary<int, List<HierarchyData>> _hierarchyIndexDic = new Dictionary<int, List<HierarchyData>> ();
	/// <summary>
	/// Public, and Init reads the "Case" entry from it; an ID is added only after its row passes
	/// the empty and duplicate checks.
	/// </summary>
	public Dictionary<string, HierarchyData> _hierarchyIDDic = new Dictionary<string, HierarchyData> ();	// 当前Excel对应的层级字典，以ID为键
	/// <summary>
	/// The first entry with a given folder name wins; Action looks entries up here.
	/// </summary>
	private Dictionary<string, HierarchyData> _hierarchyFolderDic = new Dictionary<string, HierarchyData> ();	// 当前Excel对应的层级字典，以文件夹名为键
	/// <summary>
	/// Index into _hierarchyList of the entry last hovered, so the open and close work runs once
	/// each time the mouse moves onto a different entry; SetActive resets it when the menu opens.
	/// </summary>
	private int _formerIndex = -1;
	/// <summary>
	/// Every entry in row order; this order is the drawing order and the order SetActive visits
	/// them.
	/// </summary>
	private List<HierarchyData> _hierarchyList = new List<HierarchyData> ();

	// 按下跳转Function物体
	private FunctionManager st_Function;

	#endregion

	#region 任务名列表

	/// <summary>
	/// Static, so every instance shares it and each Init overwrites it.
	/// </summary>
	public static List<string> TaskNameList = new List<string>();
	/// <summary>
	/// Maps a task's folder name to its DisplayStr, which holds the English text when English is
	/// active.
	/// </summary>
	public static Dictionary<string, string> IntroTaskNameList = new Dictionary<string, string>();

	#endregion

	#region 构造函数

	public HierarchyCenter ()
	{
	}

	/// <summary>
	/// text_obj must carry a GUIText component, because HierarchyText is the only way DataInit
	/// measures labels.
	/// </summary>
	public HierarchyCenter (GUIStyle bg,GUIStyle arrow, GUIStyle line, GUIStyle display_font, GameObject text_obj)
	{
		sty_HierarchyBg= bg;
		sty_HierarchyArrow = arrow;
		sty_HierarchyLine = line;

		sty_LabelFont = display_font;
		HierarchyText = text_obj.GetComponent<GUIText> ();

		// Resources.Load returns null for a missing asset, and the as-cast then leaves the
		// background empty.
		sty_HierarchyBg_Black.normal.background = Resources.Load ("_Sketch/GUISkin/General/RightClick2_black") as Texture2D;
		sty_HierarchyBg_Black.hover.background = Resources.Load ("_Sketch/GUISkin/General/RightCursor") as Texture2D;
	}

	#endregion

	#region 公开函数

	/// <summary>
	/// 按下文件夹按钮
	/// </summary>
	/// <param name="file_folder">按下的文件夹名.</param>
	public void Action (string file_folder)
	{
		// Unknown folder names are ignored. This passes DisplayStr, which may be English, whereas
		// a click in OnGUI passes ChineseDisplayStr.
		if (_hierarchyFolderDic.ContainsKey (file_folder)) {
			BtnTrigger (_hierarchyFolderDic [file_folder].ID, file_folder, _hierarchyFolderDic [file_folder].DisplayStr);
		}
	}

	// 清理字典
	private void Clear ()
	{
		// Also hides the menu and empties the static task lists, so nothing from an earlier sheet
		// survives.
		_isHierarchyOn = false;
		_hierarchyIndexDic.Clear ();
		_hierarchyIDDic.Clear ();
		_hierarchyFolderDic.Clear ();
		_hierarchyList.Clear ();
		TaskNameList.Clear();
		IntroTaskNameList.Clear();
	}

	/// <summary>
	/// 参数初始化
	/// </summary>
	/// <param name="file_path">Excel表路径.</param>
	/// <param name="sheet_name">Excel表中Sheet名.</param>
	public void Init (string file_path, string sheet_name)
	{		

		// Clearing first keeps a second Init from merging two sheets into one tree.
		Clear ();
		NewExcelOperator readingFunctionTable = new NewExcelOperator ();
		// 读取Excel表参数
		Blueprint.Data.BlueTable functionTable = readingFunctionTable.ExcelReader (file_path, sheet_name, "A", "E");
		if (functionTable != null) {
			// The error messages report row i + 2, so i = 0 is reported as sheet row 2.
			for (int i = 0; i < functionTable.RowCount; i++) {
				string displayStr = functionTable [i] [1];
				string englishDisplayStr = functionTable[i][4];
				string id = functionTable [i] [3];
				// 获取层级DataInit，注意ID不能有空或重复
				if (displayStr != string.Empty) {
					// Rows with empty display text are skipped silently; an empty or repeated ID
					// stops Init, and the entries already built stay.
					if (id != string.Empty && !_hierarchyIDDic.ContainsKey (id)) {
						// A parent must appear in an earlier row, because only IDs already added
						// can be found; a later or missing parent stops Init.
						string attachTo = functionTable [i] [0];
						// 确认所依附层级存在
						if (attachTo == string.Empty || _hierarchyIDDic.ContainsKey (attachTo)) {
							DataInit (attachTo, displayStr, functionTable [i] [2], id, englishDisplayStr);
						} else {
							Debug.LogError ("路径：" + file_path + "，Sheet：" + sheet_name + "位置：（" + (i + 2) + "A），隶属于未找到其对应的父项ID，请检查！");
							return;
						}
					} else {
						Debug.LogError ("路径：" + file_path + "，Sheet：" + sheet_name + "位置：（" + (i + 2) + "D），ID为空或ID重复，请检查！");
						return;
					}
				}
			}
		} else {
			// When the table is null no entries exist, so the "Case" step below adds nothing.
			Debug.LogError ("路径：" + file_path + "，Sheet：" + sheet_name + "，表格加载为空，请检查！");
		}
		
		// For each direct child of "Case": if it has children, every grandchild's folder is added,
		// empty ones included; otherwise the child's own folder is added when it is not empty.
		// Deeper levels are not searched.
		if(_hierarchyIDDic.ContainsKey("Case"))
		{
			for(int i=0; i<_hierarchyIDDic["Case"].ChildList.Count; i++)
			{
				if(_hierarchyIDDic["Case"].ChildList[i].ChildList.Count > 0)
				{
					for(int j = 0; j<_hierarchyIDDic["Case"].ChildList[i].ChildList.Count; j++)
					{
						TaskNameList.Add(_hierarchyIDDic["Case"].ChildList[i].ChildList[j].FoldStr);
						// A repeated folder among tasks under "Case" keeps the last entry's
						// text, while DataInit only logs such repeats.
						IntroTaskNameList[_hierarchyIDDic["Case"].ChildList[i].ChildList[j].FoldStr] = _hierarchyIDDic["Case"].ChildList[i].ChildList[j].DisplayStr;
					}
				}
				else 
				{
					if(_hierarchyIDDic["Case"].ChildList[i].FoldStr != string.Empty)
					{
						TaskNameList.Add(_hierarchyIDDic["Case"].ChildList[i].FoldStr);
						IntroTaskNameList[_hierarchyIDDic["Case"].ChildList[i].FoldStr] = _hierarchyIDDic["Case"].ChildList[i].DisplayStr;
					}
				}
			}
		}
	}


	/// <summary>
	/// The parent, if any, must already be in _hierarchyIDDic. XCorner and YCorner are offsets from
	/// the menu origin. All entries in one column share the widest width, and widening a column
	/// pushes deeper levels right.
	/// </summary>
	private void DataInit (string attachTo, string displayStr, string foldStr, string id, string englishDisplayStr)
	{
		HierarchyData hierarchyData = new HierarchyData ();

		if (attachTo == string.Empty) {
			// 一级数据格式初始化
			hierarchyData.HierarchyLevel = 0;
			hierarchyData.DisplayStr = displayStr;

			hierarchyData.ChineseDisplayStr = displayStr;

			hierarchyData.EnglishDisplayStr = englishDisplayStr;
			// The language is read once, at load time, so a later language switch needs Init to
			// run again.
			if(PlatformLanguage.IsEnglish)
			{
				hierarchyData.DisplayStr = hierarchyData.EnglishDisplayStr;
			}

			
			hierarchyData.FoldStr = foldStr;
			hierarchyData.ID = id;
			hierarchyData.Enabled = false;
			// Only the height matters here; the x and y are set by SetRect when the menu opens.
			hierarchyData.BtnRect = new Rect (0f, 0f, 0f, HEIGHT);
			HierarchyText.text = hierarchyData.DisplayStr;
			float buttonLength = Str_Start_X + HierarchyText.GetScreenRect ().width + Str_End_X;


			// Index 0 holds the column's shared width. If it is 150 and the new label needs 195,
			// every top-level entry becomes 195 and every entry on deeper levels moves right by
			// 45.
			if (_hierarchyIndexDic.ContainsKey (hierarchyData.HierarchyLevel)) {
				if (buttonLength > _hierarchyIndexDic [hierarchyData.HierarchyLevel] [0].BtnLength) {
					float deltaLength = buttonLength - _hierarchyIndexDic [hierarchyData.HierarchyLevel] [0].BtnLength;
					for (int j = 0; j < _hierarchyIndexDic[hierarchyData.HierarchyLevel].Count; j++) {
						_hierarchyIndexDic [hierarchyData.HierarchyLevel] [j].BtnLength = buttonLength;
						_hierarchyIndexDic [hierarchyData.HierarchyLevel] [j].BtnRect.width = buttonLength;
					}

					foreach (int index in _hierarchyIndexDic.Keys) {
						if (index > hierarchyData.HierarchyLevel) {
							for (int j = 0; j < _hierarchyIndexDic[index].Count; j++) {
								_hierarchyIndexDic [index] [j].XCorner += deltaLength; 
							}
						}
					}
				} else {
					// A narrower entry takes the column's existing width.
					buttonLength = _hierarchyIndexDic [hierarchyData.HierarchyLevel] [0].BtnLength;
				}
				// The entry above gets a separator, so the last entry in a column never has one.
				_hierarchyIndexDic [hierarchyData.HierarchyLevel] [_hierarchyIndexDic [hierarchyData.HierarchyLevel].Count - 1].HasLine = true;
				hierarchyData.XCorner = _hierarchyIndexDic [hierarchyData.HierarchyLevel] [_hierarchyIndexDic [hierarchyData.HierarchyLevel].Count - 1].XCorner;
				// Each new sibling is stacked one row height below the previous last sibling.
				hierarchyData.YCorner = _hierarchyIndexDic [hierarchyData.HierarchyLevel] [_hierarchyIndexDic [hierarchyData.HierarchyLevel].Count - 1].YCorner + HEIGHT;
			} else {
				hierarchyData.XCorner = 0;
				hierarchyData.YCorner = 0;
			}
			hierarchyData.BtnLength = buttonLength;
			hierarchyData.BtnRect.width = buttonLength;
			hierarchyData.BtnRect.height = HEIGHT;
			if (_hierarchyIndexDic.ContainsKey (hierarchyData.HierarchyLevel)) {
				_hierarchyIndexDic [hierarchyData.HierarchyLevel].Add (hierarchyData); 
			} else {
				_hierarchyIndexDic.Add (hierarchyData.HierarchyLevel, new List<HierarchyData>{ hierarchyData });
			}
			_hierarchyIDDic.Add (id, hierarchyData); 
			// Empty folder names count as well, so a second row without a folder also logs this.
			// The entry is still added, but Action reaches only the first.
			if (!_hierarchyFolderDic.ContainsKey (foldStr)) {
				_hierarchyFolderDic.Add (foldStr, hierarchyData); 
			} else {
				Debug.LogError ("下拉层级菜单参数中，对应文件夹参数填写内容重复，重复文件夹名为：" + foldStr + "，请检查！");
			}
			_hierarchyList.Add (hierarchyData);
		} else {
			// 非一级数据格式初始化	
			hierarchyData.HierarchyLevel = _hierarchyIDDic [attachTo].HierarchyLevel + 1;
			// Level is one deeper than the parent's.
			hierarchyData.DisplayStr = displayStr;
			hierarchyData.ChineseDisplayStr = displayStr;
			
			hierarchyData.EnglishDisplayStr = englishDisplayStr;
			if(PlatformLanguage.IsEnglish)
			{
				hierarchyData.DisplayStr = hierarchyData.EnglishDisplayStr;
			}
			hierarchyData.FoldStr = foldStr;
			hierarchyData.ID = id;
			hierarchyData.Enabled = false;
			
			HierarchyText.text = hierarchyData.DisplayStr;
			float buttonLength = Str_Start_X + HierarchyText.GetScreenRect ().width + Str_End_X;
			
			// Width is shared only among this parent's children, but the shift below moves every
			// entry on deeper levels, under all parents.
			if (_hierarchyIDDic [attachTo].ChildList.Count > 0) {
				if (buttonLength > _hierarchyIDDic [attachTo].ChildList [0].BtnLength) {
					float deltaLength = buttonLength - _hierarchyIDDic [attachTo].ChildList [0].BtnLength;
					// 更改长度
					for (int i = 0; i < _hierarchyIDDic[attachTo].ChildList.Count; i++) {
						_hierarchyIDDic [attachTo].ChildList [i].BtnLength = buttonLength;
						_hierarchyIDDic [attachTo].ChildList [i].BtnRect.width = buttonLength;
					}
					// 此时后续赋值的同层级数据字典中还没有添加hierarchyData，所以此处的buttonLength不用再算新加的数据的长度
					
					foreach (int index in _hierarchyIndexDic.Keys) {
						if (index > hierarchyData.HierarchyLevel) {
							for (int i = 0; i < _hierarchyIndexDic[index].Count; i++) {
								_hierarchyIndexDic [index] [i].XCorner += deltaLength; 
							}
						}
					}
				} else {
					buttonLength = _hierarchyIDDic [attachTo].ChildList [0].BtnLength;
				}
				_hierarchyIDDic [attachTo].ChildList [_hierarchyIDDic [attachTo].ChildList.Count - 1].HasLine = true;
				hierarchyData.XCorner = _hierarchyIDDic [attachTo].ChildList [_hierarchyIDDic [attachTo].ChildList.Count - 1].XCorner;
				hierarchyData.YCorner = _hierarchyIDDic [attachTo].ChildList [_hierarchyIDDic [attachTo].ChildList.Count - 1].YCorner + HEIGHT;
			} else {
				// A first child opens to the right of its parent at the parent's top: a parent at
				// (0, 70) with width 195 puts it at (195, 70).
				hierarchyData.XCorner = _hierarchyIDDic [attachTo].XCorner + _hierarchyIDDic [attachTo].BtnLength;
				hierarchyData.YCorner = _hierarchyIDDic [attachTo].YCorner;
			}
			hierarchyData.BtnLength = buttonLength;
			hierarchyData.BtnRect.width = buttonLength;
			hierarchyData.BtnRect.height = HEIGHT;
			// Entries with an arrow only open submenus; OnGUI ignores clicks on them.
			_hierarchyIDDic [attachTo].HasArrow = true;
			if (_hierarchyIndexDic.ContainsKey (hierarchyData.HierarchyLevel)) {
				_hierarchyIndexDic [hierarchyData.HierarchyLevel].Add (hierarchyData); 
			} else {
				_hierarchyIndexDic.Add (hierarchyData.HierarchyLevel, new List<HierarchyData>{ hierarchyData });
			}
			// Appended after its position is taken from the previous last child.
			_hierarchyIDDic [attachTo].ChildList.Add (hierarchyData);
			_hierarchyIDDic.Add (id, hierarchyData); 
			if (!_hierarchyFolderDic.ContainsKey (foldStr)) {
				_hierarchyFolderDic.Add (foldStr, hierarchyData); 
			} else {
				Debug.LogError ("下拉层级菜单参数中，对应文件夹参数填写内容重复，重复文件夹名为：" + foldStr + "，请检查！");
			}
			_hierarchyList.Add (hierarchyData);
		}
	}

	/// <summary>
	/// Opening resets every entry to the new origin and shows only level 0. Closing only clears the
	/// flag, and x and y are then unused.
	/// </summary>
	public void SetActive (bool isEnabled, float x, float y)
	{
		_isHierarchyOn = isEnabled;
		if (_isHierarchyOn) {
			_formerIndex = -1;
			for (int i = 0; i < _hierarchyList.Count; i++) {
				_hierarchyList [i].SetRect (x, y);
				_hierarchyList [i].Enabled = false;
			}
			if (_hierarchyIndexDic.ContainsKey (0)) {
				for (int i = 0; i < _hierarchyIndexDic[0].Count; i++) {
					_hierarchyIndexDic [0] [i].Enabled = true;
				}
			}
		}	
	}

	/// <summary>
	/// Pass Event.current from a MonoBehaviour's OnGUI. Entries are drawn in list order.
	/// </summary>
	public void OnGUI (Event current_event)
	{
		GUI.depth = 0;
		if (_isHierarchyOn) {
			for (int i = 0; i < _hierarchyList.Count; i++) {
				if (_hierarchyList [i].Enabled) {
					// The button is drawn only as a background; its click result is ignored.
					if (_hierarchyList [i].HasArrow) {
						GUI.Button (_hierarchyList [i].BtnRect, string.Empty, sty_HierarchyBg);
					} else if ( _hierarchyList [i].FoldStr != string.Empty) {
						// Leaf entries with a folder use the normal style and fire on click.
						if (GUI.Button (_hierarchyList [i].BtnRect, string.Empty, sty_HierarchyBg)) {
							BtnTrigger (_hierarchyList [i].ID, _hierarchyList [i].FoldStr, _hierarchyList[i].ChineseDisplayStr);
						}
					} else {
						// Leaf entries without a folder use the black style and still fire, with
						// an empty folder.
						if (GUI.Button (_hierarchyList [i].BtnRect, string.Empty, sty_HierarchyBg_Black)) {
							BtnTrigger (_hierarchyList [i].ID, _hierarchyList [i].FoldStr, _hierarchyList[i].ChineseDisplayStr);
						}
					}	
					GUI.Label (new Rect (_hierarchyList [i].BtnRect.x + Str_Start_X, _hierarchyList [i].BtnRect.y + Str_Height, _hierarchyList [i].BtnLength, HEIGHT), _hierarchyList [i].DisplayStr, sty_LabelFont);
					if (_hierarchyList [i].HasArrow) {
						GUI.Label (new Rect (_hierarchyList [i].BtnRect.x + _hierarchyList [i].BtnRect.width - Arrow_Start_X, _hierarchyList [i].BtnRect.y + Arrow_Height, Arrow_Size, Arrow_Size), string.Empty, sty_HierarchyArrow);
					}
					// 鼠标放在菜单项并且之前没放在此菜单项，关闭更深层次菜单的显示
					if (_hierarchyList [i].BtnRect.Contains (current_event.mousePosition) && i != _formerIndex) {
						// Hovering closes every deeper level, then opens this entry's children.
						_formerIndex = i;
						CloseNextLevel (_hierarchyList [i].HierarchyLevel);
						if (_hierarchyList [i].HasArrow) {
							for (int index = 0; index < _hierarchyList [i].ChildList.Count; index++) {
								_hierarchyList [i].ChildList [index].Enabled = true; 
							}
						}
					}
				}
			}
			// Separators are drawn in a second pass so they sit above every button.
			for (int i = 0; i < _hierarchyList.Count; i++) {
				if (_hierarchyList [i].Enabled && _hierarchyList [i].HasLine) {
					GUI.Label (new Rect (_hierarchyList [i].BtnRect.x + Line_Start_X, _hierarchyList [i].BtnRect.y + HEIGHT - Line_Height, _hierarchyList [i].BtnRect.width - 2 * Line_Start_X, 10), string.Empty, sty_HierarchyLine);
				}
			}
			
			
			// GUI.Button uses up a mouse-down that lands inside it, so this closes the menu only
			// for presses outside all entries.
			if (current_event.isMouse && current_event.type == EventType.MouseDown) {
				if (current_event.button == 0 || current_event.button == 1 || current_event.button == 2) {
					SetActive (false, 100f, 100f);				
				}
			}
		}
	}	

	// 关闭比指定层级更深的层级显示
	private void CloseNextLevel (int levelIndex)
	{
		// Hides every level strictly deeper than levelIndex, across all parents.
		foreach (int index in _hierarchyIndexDic.Keys) {
			if (index > levelIndex) {
				for (int j = 0; j < _hierarchyIndexDic[index].Count; j++) {
					_hierarchyIndexDic [index] [j].Enabled = false;
				}
			}
		}
	}
	#endregion

	#region 辅助函数

	// 按键相关代码
	public void BtnTrigger (string id, string fold, string displayStr)
	{
		// The menu hides first. FunctionManager is looked up once and cached; if the main object
		// lacks one, nothing else happens.
		_isHierarchyOn = false;
		if (st_Function == null) {
			st_Function = FuncPara.Main_GameObject.GetComponent<FunctionManager> ();
		}
		if (st_Function != null) {
			st_Function.Hierarchy (id, fold, displayStr);
		}
	}

	#endregion

}
