/*
 * Turns panel definitions into PanelWindow objects. A window row (row 0) supplies the window and
 * its skin, and each later row becomes a component keyed by its serial number, read column by
 * column into rect, text, style, font, toggle, slider, toolbar, input length, scroll view and
 * region settings. The three Load overloads take a spreadsheet sheet, an in-memory BlueTable or a
 * single row array. Each registers the window, then sends rows either to AddComponent, which fills
 * the window's ComponentDic, or, once a row names a group in column B, to AddGroupComponent, which
 * fills that group's ADDGroupDic. GetGUIType, GetRect and GetColor parse single cells and signal
 * bad input through a ref flag, which callers turn into an error string and a false return. Skins,
 * textures and fonts are cached by resource path across loads, while Clear empties only the window
 * and binding collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;
using Motion;
using Motion.MotionPlatform;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// Keeps every window loaded since the last Clear, together with the input and button bindings
	/// and the asset caches built while parsing rows.
	/// </summary>
	public class PanelController
	{
		/// <summary>
		/// Zero-based column index of the region cell (column X). It sits after the scroll-view
		/// cell at index 22 and before the button cells at indexes 24 and 25.
		/// </summary>
		public const int TABLE_ROW = 23;

		/// <summary>
		/// 最外层组件是窗口。如果显示的是同一次加载的PANEL，就是显示全部窗口，如果是别的跳转而来的，显示的是一个窗口
		/// </summary>
		public bool ShowAllWindow = true;

		/// <summary>
		/// 存放窗口名的字符串列表
		/// </summary>
		public List<string> WindowNameList = new List<string>();
		/// <summary>
		/// 当前显示的窗口
		/// </summary>
		public Dictionary<string, bool> ShowCurrentWindow = new Dictionary<string, bool>();

		/// <summary>
		/// 存放窗口ID到实际窗口类的字典
		/// </summary>
		public Dictionary<string, PanelWindow> PanelWindowDic = new Dictionary<string, PanelWindow>();

		/// <summary>
		/// 存放输入类组件ID到变量ID的对应字典
		/// </summary>
		public Dictionary<string, string> InputValueDic = new Dictionary<string, string>();

		/// <summary>
		/// 存放选择框组件ID到字符串列表的对应字典
		/// </summary>
		public Dictionary<string, List<string>> ButtonValueDic = new Dictionary<string, List<string>>();

		/// <summary>
		/// Set only by the file-based Load. It is stamped into editor-time SpecialVar records as
		/// PANEL@ followed by this ID. Clear does not reset it, and LoadFromState passes an empty
		/// ID.
		/// </summary>
		private string currentPanelID = string.Empty;

		/// <summary>
		/// 存放加载的GUISkin的字典
		/// </summary>
		private Dictionary<string, GUISkin> GUISkinDic = new Dictionary<string, GUISkin>();

		/// <summary>
		/// 存放加载的图片的字典
		/// </summary>
		private Dictionary<string, Texture2D> Texture2DDic = new Dictionary<string, Texture2D>();

		/// <summary>
		/// 存放加载的字体的字典
		/// </summary>
		private Dictionary<string, Font> FontDic = new Dictionary<string, Font>();

		/// <summary>
		/// Every collection is initialised at its declaration, so the constructor has nothing to
		/// set.
		/// </summary>
		public PanelController ()
		{
		}

		/// <summary>
		/// 加载具体PANEL
		/// </summary>
		/// <param name="file_path">文件路径</param>
		/// <param name="sheet_name">sheet名称</param>
		/// <param name="error_info">错误信息</param>
		/// <returns>正确为true，错误为false</returns>
		public bool Load (string file_path, string sheet_name, ref string error_info, string PanelID)
		{
			// Stored before any row is parsed, so every $-bound input field found below carries
			// this ID into its SpecialVar record.
			currentPanelID = PanelID;
			
			// The sheet name is a window ID, optionally followed by _ and a group ID. Main_G2
			// loads window Main and requires a row labelled G2 in column B; plain Main loads with
			// no group selection.
			string[] splitedSheetNmae = sheet_name.Split ('_');
			// Split always returns at least one part, so the only names rejected here are those
			// with two or more underscores, such as Main_A_B.
			if (splitedSheetNmae.Length == 0 || splitedSheetNmae.Length > 2) {
				error_info = "WindowID: " + sheet_name + "，窗口名字错误，或具体界面元素所在ID填写错误，；路径：" + file_path;
				return false;
			}

			NewExcelOperator excel = new NewExcelOperator ();
			// Only the window part names the sheet, so all groups of one window are read from the
			// same sheet.
			BlueTable table = excel.ExcelReader (file_path, splitedSheetNmae [0]);
			if (table == null || table.RowCount == 0) {
				error_info = "WindowID: " + splitedSheetNmae [0] + "，该窗口名字对应的表格为空或不存在；路径：" + file_path;
				return false;
			} else {
				//如果没有这个窗口
				if (!PanelWindowDic.ContainsKey (splitedSheetNmae [0])) {
					// The whole row walk sits inside this branch. Loading a window that is already
					// in PanelWindowDic therefore adds no components; only the group ID at the end
					// of the method is updated.
					PanelWindow pw = new PanelWindow (splitedSheetNmae [0]);
					// On the window row, column C holds the skin's resource path instead of a
					// serial number. An empty cell leaves the window without a skin.
					if (table [0] [2].ToString () != string.Empty) {
						//切换
						try {
							GUISkin skin; 
							// Skins are cached by path, including a null result from
							// Resources.Load. A given path is therefore loaded from Resources only
							// once per controller.
							if (!GUISkinDic.ContainsKey (table [0] [2].ToString ())) {
								skin = (GUISkin)Resources.Load (table [0] [2].ToString ());
								GUISkinDic.Add (table [0] [2].ToString (), skin);
							} else {
								skin = GUISkinDic [table [0] [2].ToString ()];
							}
						// Resources.Load returns null for a path that does not exist, and that
						// case is reported here. The catch below handles a load or cast that
						// throws, such as an asset of another type stored at that path.
						if (skin == null) {
								error_info = "WindowID: " + sheet_name + "，皮肤：" + table [0] [2].ToString () + "，该窗口名字对应的皮肤Skin为空或不存在；路径：";
								return false;
							} else {
								pw.WindowSkin = skin;
							}
						} catch {
							error_info = "WindowID: " + sheet_name + "，皮肤：" + table [0] [2].ToString () + "，该窗口名字对应的皮肤Skin为空或不存在；路径：" + file_path;
							return false;
						}
					}
					// The skin path is kept as text, even when empty, next to the loaded skin.
					pw.SkinString = table [0] [2].ToString ();
					// The window is registered before any row is parsed, because AddComponent and
					// AddGroupComponent look it up by name in PanelWindowDic.
					PanelWindowDic.Add (splitedSheetNmae [0], pw);
					WindowNameList.Add (splitedSheetNmae [0]);
					
					// Becomes true when no group was requested, or when a labelled row's column B
					// equals the requested group. It drives the not-found error after the loop.
					bool isGroup = false;

					// The group label is sticky: once a row sets column B, every later row with an
					// empty B stays in that group. For rows whose B cells are empty, G1 and empty,
					// the first row is a plain component and the other two belong to G1.
					string groupID = string.Empty;
					for (int i = 0; i < table.RowCount; i++) {
						string[] data_row = new string[table.ColumnCount];
						// Row 0 is parsed as serial 0 of type Window. If serial 0 already exists,
						// row 0 falls through and is read like a component row.
						if (i == 0 && !PanelWindowDic [splitedSheetNmae [0]].ComponentDic.ContainsKey (0)) {
							for (int j = 0; j < table.ColumnCount; j++) {
								// Cells are trimmed before parsing, so a value with surrounding
								// spaces parses the same as a bare one.
								data_row [j] = table [i] [j].ToString ().Trim ();
							}
							if (!AddComponent (splitedSheetNmae [0], data_row, i, ref error_info)) {
								error_info = error_info + "路径：" + file_path;
								return false;
							}
						} else {
							// A row with an empty column C has no serial and is skipped whole,
							// including any group label in its column B.
							if (table [i] [2].ToString () != string.Empty) {
								if (table [i] [1].ToString () != string.Empty) {
									groupID = table [i] [1].ToString ();
									// The match is checked only on rows that carry a label. A
									// sheet whose labelled rows all name other groups leaves
									// isGroup false.
									if (splitedSheetNmae.Length == 2 && splitedSheetNmae [1] == groupID) {
										isGroup = true;
									}
								}
									
								for (int j = 0; j < table.ColumnCount; j++) {
									data_row [j] = table [i] [j].ToString ().Trim ();
								}
								// Rows before the first group label become ordinary components of
								// the window.
								if (groupID == string.Empty) {
									if (!AddComponent (splitedSheetNmae [0], data_row, i, ref error_info)) {
										error_info = error_info + "sheet：" + splitedSheetNmae [0];
										return false;
									}
								} else {
									// GroupIDDic lists every serial seen in the group, including
									// rows typed None that are not built below.
									if (PanelWindowDic [splitedSheetNmae [0]].GroupIDDic.ContainsKey (groupID)) {
										PanelWindowDic [splitedSheetNmae [0]].GroupIDDic [groupID].Add (int.Parse (data_row [2].ToString ()));
									} else {
										List<int> l = new List<int> ();
										l.Add (int.Parse (data_row [2].ToString ()));
										PanelWindowDic [splitedSheetNmae [0]].GroupIDDic.Add (groupID, l);
									}
									
									// The three per-group collections are created together the
									// first time a group appears. AddGroupComponent can then index
									// all of them without checks.
									if (!PanelWindowDic [splitedSheetNmae [0]].ADDGroupDic.ContainsKey (groupID)) {
										Dictionary<int,PanelComponent> panelCommon = new Dictionary<int,PanelComponent> ();
										PanelWindowDic [splitedSheetNmae [0]].ADDGroupDic.Add (groupID, panelCommon);
										
										List<int> panelIndexList = new List<int> ();
										PanelWindowDic [splitedSheetNmae [0]].ADDGroupIDIndex.Add (groupID, panelIndexList);
										
										List<int> panelDelIndexList = new List<int> ();
										PanelWindowDic [splitedSheetNmae [0]].GroupDeleteUpdateDic.Add (groupID, panelDelIndexList);
									}
									// A type cell of None records the serial in GroupIDDic but
									// builds no component for it.
									if (data_row [3].ToString () != "None") {
										if (!AddGroupComponent (groupID, splitedSheetNmae [0], data_row, i, ref error_info)) {
											error_info = error_info + "sheet：" + splitedSheetNmae [0];
											return false;
										}
									}

									// Serials that exist both in the group and among the window's
									// plain components are listed in GroupDeleteUpdateDic for this
									// group.
									if (PanelWindowDic [splitedSheetNmae [0]].ComponentDic.ContainsKey (int.Parse (data_row [2].ToString ()))) {
										PanelWindowDic [splitedSheetNmae [0]].GroupDeleteUpdateDic [groupID].Add (int.Parse (data_row [2].ToString ()));
									}
								}
									
							}
						}
						// Without a group part, the sheet is accepted once its window row is done.
						// This runs after row 0 is processed, so a bad window row still returns
						// its own error first.
						if (i == 0 && splitedSheetNmae.Length == 1) {
							isGroup = true;
						}
					}
					if (!isGroup) {
						error_info = "WindowID: " + sheet_name + "，该窗口ID不存在；路径：" + file_path;
						return false;
					}
				} 

			}
			// Runs on every successful load, including reloads of an already registered window, so
			// it holds the group most recently requested.
			if (splitedSheetNmae.Length == 2) {
				PanelWindowDic [splitedSheetNmae [0]]._windowGroupID = splitedSheetNmae [1];
			}
			return true;
		}

		/// <summary>
		/// 通过Blue TABLE将数据载入PANEL
		/// </summary>
		/// <param name="window_table"></param>
		/// <param name="sheet_name"></param>
		/// <param name="error_info"></param>
		/// <returns></returns>
		public bool Load (BlueTable window_table, string sheet_name, ref string error_info)
		{
			// Here sheet_name is used whole as the window ID. It is not split on _ and no group
			// has to match.
			if (window_table == null || window_table.RowCount == 0) {
				error_info = "WindowID: " + sheet_name + "，该窗口名字对应的表格为空或不存在；";
				return false;
			} else {
				//如果没有这个窗口
				if (!PanelWindowDic.ContainsKey (sheet_name)) {
					// Registration is kept apart from the row walk. Loading a table for a window
					// that is already present therefore adds or overwrites its components instead
					// of skipping them.
					PanelWindow pw = new PanelWindow (sheet_name);
					if (window_table [0] [2].ToString () != string.Empty) {
						//切换
						try {
							GUISkin skin; 
							if (!GUISkinDic.ContainsKey (window_table [0] [2].ToString ())) {
								skin = (GUISkin)Resources.Load (window_table [0] [2].ToString ());
								GUISkinDic.Add (window_table [0] [2].ToString (), skin);
							} else {
								skin = GUISkinDic [window_table [0] [2].ToString ()];
							}
						if (skin == null) {
								error_info = "WindowID: " + sheet_name + "，皮肤：" + window_table [0] [2].ToString () + "，该窗口名字对应的皮肤Skin为空或不存在；路径：";
								return false;
							} else {
								pw.WindowSkin = skin;
							}
						} catch {
							error_info = "WindowID: " + sheet_name + "，皮肤：" + window_table [0] [2].ToString () + "，该窗口名字对应的皮肤Skin为空或不存在；路径：";
							return false;
						}
					}
					pw.SkinString = window_table [0] [2].ToString ();
					PanelWindowDic.Add (sheet_name, pw);
					// A newly registered window starts with false in ShowCurrentWindow.
					ShowCurrentWindow.Add (sheet_name, false);
					WindowNameList.Add (sheet_name);
				}

				// The group label is sticky here as well: a labelled row puts itself and every
				// later row with an empty column B into that group.
				string groupID = string.Empty;
				for (int i = 0; i < window_table.RowCount; i++) {
					string[] data_row = new string[window_table.ColumnCount];
					// If the window already has serial 0, row 0 is read like any other row, with
					// its column C treated as a serial.
					if (i == 0 && !PanelWindowDic [sheet_name].ComponentDic.ContainsKey (0)) {
						for (int j = 0; j < window_table.ColumnCount; j++) {
							data_row [j] = window_table [i] [j].ToString ().Trim ();
						}
						if (!AddComponent (sheet_name, data_row, i, ref error_info)) {
							error_info = error_info + "Sheet：" + sheet_name;
							return false;
						}
					} else {
						// A row with an empty column C is skipped, and any label in its column B
						// is ignored.
						if (window_table [i] [2].ToString () != string.Empty) {
							if (window_table [i] [1].ToString () != string.Empty) {
								groupID = window_table [i] [1].ToString ();
							}
								
							for (int j = 0; j < window_table.ColumnCount; j++) {
								data_row [j] = window_table [i] [j].ToString ().Trim ();
							}
							if (groupID == string.Empty) {
								if (!AddComponent (sheet_name, data_row, i, ref error_info)) {
									error_info = error_info + "sheet：" + sheet_name;
									return false;
								}
							} else {
								// Every serial seen in the group is listed, including None rows,
								// which are not built.
								if (PanelWindowDic [sheet_name].GroupIDDic.ContainsKey (groupID)) {
									PanelWindowDic [sheet_name].GroupIDDic [groupID].Add (int.Parse (data_row [2].ToString ()));
								} else {
									List<int> l = new List<int> ();
									l.Add (int.Parse (data_row [2].ToString ()));
									PanelWindowDic [sheet_name].GroupIDDic.Add (groupID, l);
								}
								
								// The group's four collections are created together on first
								// sight, so AddGroupComponent can index them directly.
								if (!PanelWindowDic [sheet_name].ADDGroupDic.ContainsKey (groupID)) {
									Dictionary<int,PanelComponent> panelCommon = new Dictionary<int,PanelComponent> ();
									PanelWindowDic [sheet_name].ADDGroupDic.Add (groupID, panelCommon);
									
									List<int> panelIndexList = new List<int> ();
									PanelWindowDic [sheet_name].ADDGroupIDIndex.Add (groupID, panelIndexList);
									
									List<int> panelDelIndexList = new List<int> ();
									PanelWindowDic [sheet_name].GroupDeleteUpdateDic.Add (groupID, panelDelIndexList);
								}
								// A None type only reserves the serial in GroupIDDic.
								if (data_row [3].ToString () != "None") {
									if (!AddGroupComponent (groupID, sheet_name, data_row, i, ref error_info)) {
										error_info = error_info + "sheet：" + sheet_name;
										return false;
									}
								}
								
								// Group serials that already exist as plain components are
								// recorded in GroupDeleteUpdateDic for this group.
								if (PanelWindowDic [sheet_name].ComponentDic.ContainsKey (int.Parse (data_row [2].ToString ()))) {
									PanelWindowDic [sheet_name].GroupDeleteUpdateDic [groupID].Add (int.Parse (data_row [2].ToString ()));
								}
							}
								
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// 加载分屏数据。
		/// </summary>
		/// <param name="window_array"></param>
		/// <param name="window_name"></param>
		/// <param name="error_info"></param>
		/// <returns></returns>
		public bool Load (string[] window_array, string window_name, ref string error_info)
		{

			//如果没有这个窗口
			if (!PanelWindowDic.ContainsKey (window_name)) {
				// A single row array both registers the window, with its index 2 read as the skin
				// path, and is parsed as that window's row.
				PanelWindow pw = new PanelWindow (window_name);
				if (window_array [2].ToString () != string.Empty) {
					//切换
					try {
						GUISkin skin; 
						if (!GUISkinDic.ContainsKey (window_array [2].ToString ())) {
							skin = (GUISkin)Resources.Load (window_array [2].ToString ());
							GUISkinDic.Add (window_array [2].ToString (), skin);
						} else {
							skin = GUISkinDic [window_array [2].ToString ()];
						}
					if (skin == null) {
							error_info = "WindowID: " + window_name + "，皮肤：" + window_array [2].ToString () + "，该窗口名字对应的皮肤Skin为空或不存在；";
							return false;
						} else {
							pw.WindowSkin = skin;
						}
					} catch {
						error_info = "WindowID: " + window_name + "，皮肤：" + window_array [2].ToString () + "，该窗口名字对应的皮肤Skin为空或不存在；";
						return false;
					}
				}
				pw.SkinString = window_array [2].ToString ();
				PanelWindowDic.Add (window_name, pw);
				ShowCurrentWindow.Add (window_name, false);
				WindowNameList.Add (window_name);
			}

			
			// The call passes row index 0, so the array is always parsed as the window itself:
			// serial 0, type Window. Its index 2 is never read as a serial, and a repeated call
			// re-parses serial 0.
			if (!AddComponent (window_name, window_array, 0, ref error_info)) {
				error_info = error_info + "sheet：" + window_name;
				return false;
			}
			return true;
		}

		/// <summary>
		/// 使用状态数据加载PANEL
		/// </summary>
		/// <param name="window_name">Window_name.</param>
		/// <param name="panel_hash">Panel_hash.</param>
		public void LoadFromState (string window_name, Hashtable panel_hash)
		{
			// The workbook path is built from the task root and task name under _Panel/Panel.xls,
			// and the sheet name comes from the Index entry of panel_hash. The error is logged
			// only in the editor, and the empty PanelID means any SpecialVar recorded during this
			// load gets PANEL@ with no ID.
			string error_info = string.Empty;
			if (!global::PanelManager.PanelData.Load (MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/_Panel/Panel.xls", panel_hash ["Index"].ToString (), ref error_info, string.Empty) && Motion_Data.isEditor) {
				Debug.LogError ("PANEL跳转出错");
			}
		}

		/// <summary>
		/// Parses one group row into ADDGroupDic[groupID] instead of the window's ComponentDic. The
		/// caller must already have created the group's entries in GroupIDDic, ADDGroupDic,
		/// ADDGroupIDIndex and GroupDeleteUpdateDic.
		/// </summary>
		public bool AddGroupComponent (string groupID, string window_name, string[] data_row, int excel_index, ref string error_info)
		{
			bool isRight = true;
			// The serial stays 0 for the window row; every other row takes its serial from column
			// C.
			int serial = 0;
			if (excel_index == 0) {
				// A component is created the first time its serial is seen and named
				// window_serial, for example Main_4. A repeated serial reuses the existing
				// component, and later cells overwrite its fields.
				if (!PanelWindowDic [window_name].ADDGroupDic [groupID].ContainsKey (serial)) {
					if (!PanelWindowDic [window_name].GroupIDDic [groupID].Contains (serial)) {
						PanelWindowDic [window_name].GroupIDDic [groupID].Add (serial);
					}
					PanelComponent com = new PanelComponent (window_name + "_" + serial);
					PanelWindowDic [window_name].ADDGroupDic [groupID].Add (serial, com);
						
					// ADDGroupIDIndex is re-sorted after each insert, so it stays ascending
					// whatever order rows arrive in. Serials 5, 2 and 9 leave 2, 5, 9.
					PanelWindowDic [window_name].ADDGroupIDIndex [groupID].Add (serial);
					PanelWindowDic [window_name].ADDGroupIDIndex [groupID].Sort ();
						
				}
					
					
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType = GUIType.Window;
			} else {
				try {
					// Column C must be an integer serial; text such as 3a fails the row.
					serial = int.Parse (data_row [2].ToString ());
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，C），组件序号格式错误；";
					return false;
				}
				// Unknown type text fails the row, while none or null are accepted as type None.
				GUIType type = GetGUIType (data_row [3].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，D），组件类型参数格式错误；";
					return false;
				}
				if (!PanelWindowDic [window_name].ADDGroupDic [groupID].ContainsKey (serial)) {
					if (!PanelWindowDic [window_name].GroupIDDic [groupID].Contains (serial)) {
						PanelWindowDic [window_name].GroupIDDic [groupID].Add (serial);
					}
					PanelComponent com = new PanelComponent (window_name + "_" + serial);
					PanelWindowDic [window_name].ADDGroupDic [groupID].Add (serial, com);
						
					PanelWindowDic [window_name].ADDGroupIDIndex [groupID].Add (serial);
					PanelWindowDic [window_name].ADDGroupIDIndex [groupID].Sort ();
						
				}
					
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType = type;
					
				// An end-of-scroll-view marker carries no other data, so only its type is stored.
				if (type == GUIType.EndScrollView) {
					return true;
				}
			}
				
			//Rect
			Rect r = GetRect (data_row [4].ToString (), ref isRight);
			// A rect with fewer than four parts or a non-numeric part fails here.
			if (!isRight) {
				error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），Rect参数格式错误；";
				return false;
			}
			// The raw rect text is kept next to the parsed value. The parsed value depends on the
			// screen size at load time when keywords such as center are used.
			PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectStr = data_row [4].ToString ();
			PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue = r;

			//PANEL的位置
			if (MultiScreenManager._enableMultiScreen && excel_index == 0) {
				// On the window row in multi-screen mode, the window is shifted sideways onto the
				// vice screen. With x 100, screen x 0, vice x 1 and a screen width of 1920, x
				// becomes 100 + 0 + 1 × 1920 = 2020.
				r = new Rect (r.x + MultiScreenManager._screenRect.x + MultiScreenManager._viceScreenRect.x * MultiScreenManager._screenRect.width, r.y, r.width, r.height);
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue = r;
			}
			//Txt
			string[] cnAndEng = data_row [5].ToString ().Split ('|');
			// Text is Chinese|English. For example, 确定|OK gives 确定 and OK; any other count of
			// parts, such as A|B|C or a cell with no bar, puts the first part into both.
			if (cnAndEng.Length == 2) {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ChineseTxt = cnAndEng [0];
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].EnglishTxt = cnAndEng [1];
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ChineseTxt = cnAndEng [0];
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].EnglishTxt = cnAndEng [0];
			}
			// Txt starts as the whole cell and may be replaced below by a variable value or a
			// button label. TxtStr always keeps the cell as written.
			PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Txt = data_row [5].ToString ();
			PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].TxtStr = data_row [5].ToString ();
			// A leading $ marks a variable name, so $speed binds to variable speed. Only TextArea
			// and TextField are bound; for other types the text stays as written, and the Toolbar
			// and Button handling below is skipped.
			if (data_row [5].ToString ().StartsWith ("$")) {
				//如果输入类组件设置变量或者视频按钮设置变量，将输入类组件ID绑定变量ID,然后加入字典中，方便给值
				if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType == GUIType.TextArea || PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType == GUIType.TextField) {
					// A variable name that is not defined in the formula table fails the row.
					if (Expression.impl.ExpressionManager.IsCreatedVariable (data_row [5].ToString ().Substring (1))) {
						// Binding the same window_serial key again only replaces the variable. A
						// SpecialVar is recorded on a first binding only.
						if (InputValueDic.ContainsKey (window_name + "_" + serial)) {
							InputValueDic [window_name + "_" + serial] = data_row [5].ToString ().Substring (1);
						} else {
							InputValueDic.Add (window_name + "_" + serial, data_row [5].ToString ().Substring (1));

							//==CheckVar 生成指定输入控件变量中间值
							if (!Motion_Data.IsVarProcess && Motion_Data.isEditor) {
								string varID = data_row [5].ToString ().Substring (1);
								if (Expression.impl.ExpressionManager.IsCreatedVariable (varID)) {
									SpecialVar var = new SpecialVar ();
									var.VarID = varID;
									var.ExcelName = MotionPlatformData.excelName;
									var.ExcelRow = MotionPlatformData.mainRowNumber + 2;
									var.ExcelContent = "PANEL@" + currentPanelID;
									var.relatedExps = Expression.impl.ExpressionManager.AssociatedExpression (var.VarID);
									CheckVar._SpecialVars.Add (var);
								}
							}
						}
					} else {
						error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，F），该变量在公示表中未定义；";
						return false;
					}

					//如果是变量，则将组件文本赋值为变量当前值

					object value = VariableManager.GetValue (data_row [5].ToString ().Substring (1));
					// The field shows the variable's current value, unless CheckVar._ChangedVars
					// has an entry for the variable; that entry then takes precedence.
					if (CheckVar._ChangedVars.ContainsKey (data_row [5].ToString ().Substring (1))) {
						value = CheckVar._ChangedVars [data_row [5].ToString ().Substring (1)];
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Txt = value.ToString ();

					// In the Examining and Exercising states the field starts empty instead of
					// showing the value.
					if (FuncPara.currentMotion == MotionState.Examining || FuncPara.currentMotion == MotionState.Exercising) {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Txt = string.Empty;
					}
				}
			} else if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType == GUIType.Toolbar) {
				//如果是工具栏，则对字符串进行处理，存到字符串数组中
				if (data_row [5].ToString ().Contains (",")) {
					// Toolbar items are comma-separated, so A,B,C gives three items. A cell with
					// no comma sets no ToolbarArray at all.
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ToolbarArray = data_row [5].ToString ().Split (',');
				}
			} else if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType == GUIType.Button) {
				//如果是Button，则将按钮文本和列表进行分离
				if (data_row [5].ToString ().Contains ("~")) {
					//按钮文本
					string[] buttonTexts = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ChineseTxt.Split ('~');
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Txt = buttonTexts [0];
					//按钮赋值列表
					List<string> listString = new List<string> ();
					for (int i = 1; i < buttonTexts.Length; i++) {
						listString.Add (buttonTexts [i]);
					}
					// The new list replaces any earlier list stored under the same window_serial
					// key.
					if (ButtonValueDic.ContainsKey (window_name + "_" + serial)) {
						ButtonValueDic [window_name + "_" + serial] = listString;
					} else {
						ButtonValueDic.Add (window_name + "_" + serial, listString);
					}
				}
			}

			//Style
			//Normal
			//背景
			if (data_row [6].ToString ().Trim () != string.Empty) {
				Texture2D txtBack = null;
				try {
					// Textures are cached by trimmed path, null results included, so each path is
					// loaded from Resources once per controller.
					if (!Texture2DDic.ContainsKey (data_row [6].ToString ().Trim ())) {
						txtBack = (Texture2D)Resources.Load (data_row [6].ToString ().Trim ());
						Texture2DDic.Add (data_row [6].ToString ().Trim (), txtBack);
					} else {
						txtBack = Texture2DDic [data_row [6].ToString ().Trim ()];
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.normal.background = txtBack;
					// BackgroundStr slots 0 to 5 keep the trimmed cell text for normal background,
					// normal text colour, hover background, hover text colour, active background
					// and active text colour. A slot is empty when its cell is empty.
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [0] = data_row [6].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，G），该背景图片路径错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [0] = string.Empty;
			}
			//文字颜色
			if (data_row [7].ToString ().Trim () != string.Empty) {
				Color cl = Color.white;
				// Column H is the normal text colour, given either as r,g,b or r,g,b,a in 0 to
				// 255, or as a colour name.
				cl = GetColor (data_row [7].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，H），该颜色填写格式错误；";
					return false;
				}
				//存在则赋值
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.normal.textColor = cl;
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [1] = data_row [7].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [1] = string.Empty;
			}
			//Hover
			//背景
			if (data_row [8].ToString ().Trim () != string.Empty) {
				Texture2D txtBack = null;
				try {
					if (!Texture2DDic.ContainsKey (data_row [8].ToString ().Trim ())) {
						txtBack = (Texture2D)Resources.Load (data_row [8].ToString ().Trim ());
						Texture2DDic.Add (data_row [8].ToString ().Trim (), txtBack);
					} else {
						txtBack = Texture2DDic [data_row [8].ToString ().Trim ()];
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.hover.background = txtBack;
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [2] = data_row [8].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，I），该背景图片路径错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [2] = string.Empty;
			}
			//文字颜色
			if (data_row [9].ToString ().Trim () != string.Empty) {
				Color cl = Color.white;
				cl = GetColor (data_row [9].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，J），该颜色填写格式错误；";
					return false;
				}
				//存在则赋值
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.hover.textColor = cl;
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [3] = data_row [9].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [3] = string.Empty;
			}
			//Actvie
			//背景
			if (data_row [10].ToString ().Trim () != string.Empty) {
				Texture2D txtBack = null;
				try {
					if (!Texture2DDic.ContainsKey (data_row [10].ToString ().Trim ())) {
						txtBack = (Texture2D)Resources.Load (data_row [10].ToString ().Trim ());
						Texture2DDic.Add (data_row [10].ToString ().Trim (), txtBack);
					} else {
						txtBack = Texture2DDic [data_row [10].ToString ().Trim ()];
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.active.background = txtBack;
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [4] = data_row [10].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，K），该背景图片路径错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [4] = string.Empty;
			}
			//文字颜色
			if (data_row [11].ToString ().Trim () != string.Empty) {
				Color cl = Color.white;
				cl = GetColor (data_row [11].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，L），该颜色填写格式错误；";
					return false;
				}
				//存在则赋值
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.active.textColor = cl;
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [5] = data_row [11].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].BackgroundStr [5] = string.Empty;
			}
			//FONT
			//判断是否存在此字体
			if (data_row [12].ToString ().Trim () != string.Empty) {
				try {
					Font fontTemp = null;
					if (!FontDic.ContainsKey (data_row [12].ToString ().Trim ())) {
						fontTemp = (Font)Resources.Load (data_row [12].ToString ().Trim ());
						FontDic.Add (data_row [12].ToString ().Trim (), fontTemp);
					} else {
						fontTemp = FontDic [data_row [12].ToString ().Trim ()];
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.font = fontTemp;
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontStr = data_row [12].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，M），字体加载路径错误；";
					return false;
				}

			
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontStr = string.Empty;
			}
			if (data_row [13].ToString ().Trim () != string.Empty) {
				try {
					// Font size must be an integer: 14 works, while 14.5 fails the row.
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.fontSize = int.Parse (data_row [13].ToString ().Trim ());
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontSizeStr = data_row [13].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，N），字体大小填写格式错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontSizeStr = string.Empty;
			}
			// English style names match in any letter case, for example BOLD; Chinese names must
			// match exactly. An empty cell resets the style to Normal.
			if (data_row [14].ToString ().Trim () != string.Empty) {
				if (data_row [14].ToString ().Trim ().ToLower () == "normal" || data_row [14].ToString ().Trim ().ToLower () == "正常") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.fontStyle = FontStyle.Normal;
				} else if (data_row [14].ToString ().Trim ().ToLower () == "bold" || data_row [14].ToString ().Trim ().ToLower () == "加粗") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.fontStyle = FontStyle.Bold;
				} else if (data_row [14].ToString ().Trim ().ToLower () == "italic" || data_row [14].ToString ().Trim ().ToLower () == "倾斜") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.fontStyle = FontStyle.Italic;
				} else if (data_row [14].ToString ().Trim ().ToLower () == "boldanditalic" || data_row [14].ToString ().Trim ().ToLower () == "加粗并倾斜") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.fontStyle = FontStyle.BoldAndItalic;
				} else {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，O），字体风格类型填写错误；";
					return false;
				}
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontStyle = data_row [14].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.fontStyle = FontStyle.Normal;
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontStyle = string.Empty;
			}
			// Alignment accepts nine English or Chinese names. An empty cell leaves the style's
			// alignment unchanged, unlike an empty font style cell.
			if (data_row [15].ToString ().Trim () != string.Empty) {
				if (data_row [15].ToString ().Trim ().ToLower () == "middlecenter" || data_row [15].ToString ().Trim ().ToLower () == "中中") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.MiddleCenter;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "middleleft" || data_row [15].ToString ().Trim ().ToLower () == "中左") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.MiddleLeft;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "middleright" || data_row [15].ToString ().Trim ().ToLower () == "中右") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.MiddleRight;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "uppercenter" || data_row [15].ToString ().Trim ().ToLower () == "上中") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.UpperCenter;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "upperleft" || data_row [15].ToString ().Trim ().ToLower () == "上左") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.UpperLeft;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "upperright" || data_row [15].ToString ().Trim ().ToLower () == "上右") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.UpperRight;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "lowercenter" || data_row [15].ToString ().Trim ().ToLower () == "下中") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.LowerCenter;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "lowerleft" || data_row [15].ToString ().Trim ().ToLower () == "下左") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.LowerLeft;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "lowerright" || data_row [15].ToString ().Trim ().ToLower () == "下右") {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].Style.alignment = TextAnchor.LowerRight;
				} else {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，P），字体对齐方式填写错误；";
					return false;
				}
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontAalignment = data_row [15].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].FontAalignment = string.Empty;
			}
			// bool.Parse accepts true or false in any letter case. The result goes into the
			// ToggleValue table on PanelWindow itself, keyed window_serial, rather than into this
			// component.
			if (data_row [16].ToString ().Trim () != string.Empty) {
				bool isSet = false;
				try {
					isSet = bool.Parse (data_row [16].ToString ().Trim ());
					if (PanelWindow.ToggleValue.ContainsKey (window_name + "_" + serial)) {
						PanelWindow.ToggleValue [window_name + "_" + serial] = isSet;
					} else {
						PanelWindow.ToggleValue.Add (window_name + "_" + serial, isSet);
					}
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，Q），Toggle参数填写错误；";
					return false;
				}
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ToggleBool = data_row [16].ToString ().Trim ();
			}
			// A slider value in column R needs both a minimum in S and a maximum in T. Each of the
			// three is parsed separately, so the error names the column that failed.
			if (data_row [17].ToString ().Trim () != string.Empty) {
				//拖动条相关
				if (data_row [18].ToString ().Trim () == string.Empty || data_row [19].ToString ().Trim () == string.Empty) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，R），拖动条参数填写不完整；";
					return false;
				}
				try {
					// The starting value goes into PanelWindow.SliderValue under window_serial;
					// the component keeps only the cell text.
					float sliderValue = float.Parse (data_row [17].ToString ().Trim ());
					if (PanelWindow.SliderValue.ContainsKey (window_name + "_" + serial)) {
						PanelWindow.SliderValue [window_name + "_" + serial] = sliderValue;
					} else {
						PanelWindow.SliderValue.Add (window_name + "_" + serial, sliderValue);
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].SliderValue = data_row [17].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，R），拖动条参数填写错误；";
					return false;
				}
				try {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].SliderMinValue = float.Parse (data_row [18].ToString ().Trim ());
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].SliderMin = data_row [18].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，S），拖动条参数填写错误；";
					return false;
				}
				try {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].SliderMaxValue = float.Parse (data_row [19].ToString ().Trim ());
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].SliderMax = data_row [19].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，T），拖动条参数填写错误；";
					return false;
				}
					
			}
				

			// Column U is the starting toolbar index, an integer stored in
			// PanelWindow.ToolbarValue under window_serial.
			if (data_row [20].ToString ().Trim () != string.Empty) {
				try {
					int TemToolBarValue = int.Parse (data_row [20].ToString ().Trim ());
					if (PanelWindow.ToolbarValue.ContainsKey (window_name + "_" + serial)) {
						PanelWindow.ToolbarValue [window_name + "_" + serial] = TemToolBarValue;
					} else {
						PanelWindow.ToolbarValue.Add (window_name + "_" + serial, TemToolBarValue);
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ToolbarString = data_row [20].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，U），Toolbar参数填写错误；";
					return false;
				}
			}
			// Column V is an integer maximum length; a non-integer fails the row.
			if (data_row [21].ToString ().Trim () != string.Empty) {
				try {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].MaxLengthValue = int.Parse (data_row [21].ToString ().Trim ());
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].MaxLengthStr = data_row [21].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，V），MaxLength参数填写错误；";
					return false;
				}
			}
			// A BeginScrollView row must supply the scroll-view cell in column W.
			if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType == GUIType.BeginScrollView && data_row [22].ToString ().Trim () == string.Empty) {
				error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，W），ScrollView缺少ScrollView参数；";
				return false;
			}
					
			if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ComponentType == GUIType.BeginScrollView && data_row [22].ToString ().Trim () != string.Empty) {
				// The cell is rect_horizontal_vertical, for example 0,0,250,500_true_false.
				// Missing flags leave the component's existing ShowHorizontal and ShowVertical
				// values in place.
				string[] scrollView = data_row [22].ToString ().Split ('_');
				if (scrollView.Length > 1) {
					try {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowHorizontal = bool.Parse (scrollView [1]);
					} catch {
						error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，要指定ScrollView水平滚动条是否显示，请使用　_　＋　true或者false；";
						return false;
					}
				}
				if (scrollView.Length > 2) {
					try {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowVertical = bool.Parse (scrollView [2]);
					} catch {
						error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，要指定ScrollView垂直滚动条是否显示，请使用　_　＋　true或者false；";
						return false;
					}
				}
						
						
				Rect sr = GetRect (scrollView [0], ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，应为一个Rect；";
					return false;
				}
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect = sr;

				//当显示水平和垂直滚动条时，获取滚动条宽度并进行计算
				float horseWidth = 15f;
				float verticalWidth = 15f;
				if (PanelWindowDic [window_name].WindowSkin) {
					horseWidth = PanelWindowDic [window_name].WindowSkin.horizontalScrollbar.fixedHeight;
					verticalWidth = PanelWindowDic [window_name].WindowSkin.verticalScrollbar.fixedWidth;
				}
				// With a 300 by 200 rect, content 250 by 500 and no skin, the both-bars case sets
				// width to 300 − 15 = 285, because 250 is not wider than the view. Height stays
				// 500, because it already exceeds 200.
				if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowHorizontal && PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowVertical) {
					if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.width <= PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.width) {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.width = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.width - verticalWidth;
					}
							
					if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.height <= PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.height) {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.height = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.height - horseWidth;
					}
				} else if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowHorizontal == false && PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowVertical) {
					// With only a vertical bar, width is forced to the view width minus the bar
					// and one more unit: 300 − 15 − 1 = 284. A height not above the view's is
					// raised to the view height.
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.width = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.width - verticalWidth - 1;
					if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.height <= PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.height) {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.height = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.height - 0;
					}
							
				} else if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowHorizontal && PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ShowVertical == false) {
					// With only a horizontal bar, a width not above the view's becomes the view
					// width, and height is forced to 200 − 15 − 1 = 184.
					if (PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.width <= PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.width) {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.width = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.width - 0;
					}
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.height = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.height - horseWidth - 1;
							
				} else {
					// With neither flag set, both sizes are forced: 284 by 184 in the example
					// above.
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.width = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.width - verticalWidth - 1;
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRect.height = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue.height - horseWidth - 1;
				}

				// The raw scroll-view cell text is kept for the component.
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].ScrollViewRectString = data_row [22].ToString ().Trim ();
			}

			//region
			try {
				// The region cell is areaID~rect~rect and so on. For example,
				// 2~0,0,100,50~10,10,80,40 gives area 2 with two rects.
				if (data_row [TABLE_ROW].ToString () != string.Empty) {
					string[] rectStringList = data_row [TABLE_ROW].ToString ().Split ('~');
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].AreaID = int.Parse (rectStringList [0]);
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].AreaRectList = new List<Rect> ();
					bool areaRectIsRight = true;
					// Every part after the area ID is converted with
					// Motion_Compute.RectConversion; the flag that call returns is not checked.
					for (int i = 0; i < rectStringList.Length - 1; i++) {
						PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].AreaRectList.Add (Motion_Compute.RectConversion (rectStringList [1 + i], ref areaRectIsRight));
					}
					// The rect parsed from column E is saved as OriginRect whenever a region is
					// given.
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].OriginRect = PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].RectValue;
				}
			} catch {
				// Any failure, including a row too short to have this column, resets the component
				// to area 0 with an empty rect list.
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].AreaID = 0;
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].AreaRectList = new List<Rect> ();
			}

			try {
				// Column Y is kept as button response text. A row with too few columns lands in
				// the catch and gets an empty string.
				if (data_row [24].ToString () != string.Empty) {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].btnResponse = data_row [24].ToString ();
				}
			} catch {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].btnResponse = string.Empty;
			}
			try {
				// Column Z is kept as the button's variable setting, with the same short-row
				// fallback.
				if (data_row [25].ToString () != string.Empty) {
					PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].btnSetVaraible = data_row [25].ToString ();
				}
			} catch {
				PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].btnSetVaraible = string.Empty;
			}
			// Called last, after every field of the row has been set.
			PanelWindowDic [window_name].ADDGroupDic [groupID] [serial].IsDefault ();
			return true;
		}
		/// <summary>
		/// 添加组件
		/// </summary>
		/// <param name="window_name">窗口名字</param>
		/// <param name="data_row">EXCEL表格某一行</param>
		/// <param name="excel_index">EXCEL行</param>
		/// <param name="error_info">错误信息</param>
		/// <returns></returns>
		public bool AddComponent (string window_name, string[] data_row, int excel_index, ref string error_info)
		{
			// Parses one plain row into the window's ComponentDic through AddType and AddRect; the
			// window must already be in PanelWindowDic. Row index 0 means the window row itself.
			bool isRight = true;
			int serial = 0;
			if (excel_index == 0) {
				// The window row always takes serial 0 and type Window, and its column C is never
				// read as a serial.
				PanelWindowDic [window_name].AddType (serial, GUIType.Window);
			} else {
				//序号
				try {
					// Column C must be an integer serial; a non-integer fails the row with the
					// C-column error.
					serial = int.Parse (data_row [2].ToString ());
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，C），组件序号格式错误；";
					return false;
				}
				//类型
				GUIType type = GetGUIType (data_row [3].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，D），组件类型参数格式错误；";
					return false;
				}
				//如果将当前组件类型修改为None默认是将该组件释放
				if (type == GUIType.None) {
					// A type of None or null removes any component with this serial and stops, so
					// a later table can delete a component defined earlier.
					PanelWindowDic [window_name].Remove (serial);
					return true;
				}
				// The type is stored before any other field. An EndScrollView row stops right
				// after that, with no rect or style.
				PanelWindowDic [window_name].AddType (serial, type);
				if (type == GUIType.EndScrollView) {
					return true;
				}
			}


			//Rect
			Rect r = GetRect (data_row [4].ToString (), ref isRight);
			// A rect with fewer than four parts, or a part that is neither a number nor a keyword,
			// fails here.
			if (!isRight) {
				error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），Rect参数格式错误；";
				return false;
			}
			// AddRect runs here with the unshifted rect and again below; the rect stored last is
			// the one that stays.
			PanelWindowDic [window_name].AddRect (serial, data_row [4].ToString (), r);

			//PANEL的位置
			if (MultiScreenManager._enableMultiScreen && excel_index == 0) {
				// Only the window row is shifted onto the vice screen. For example, x 100 on a
				// 1920-wide screen with vice x 1 and screen x 0 becomes 2020.
				r = new Rect (r.x + MultiScreenManager._screenRect.x + MultiScreenManager._viceScreenRect.x * MultiScreenManager._screenRect.width, r.y, r.width, r.height);
				PanelWindowDic [window_name].AddRect (serial, data_row [4].ToString (), r);
				Debug.Log ("双屏显示时候的PANEL显示：" + r);
			} else {
				PanelWindowDic [window_name].AddRect (serial, data_row [4].ToString (), r);
			}
			//Txt
			string[] cnAndEng = data_row [5].ToString ().Split ('|');
			// Text is split on | into Chinese and English. Any count other than two parts puts the
			// first part into both languages.
			if (cnAndEng.Length == 2) {
				PanelWindowDic [window_name].ComponentDic [serial].ChineseTxt = cnAndEng [0];
				PanelWindowDic [window_name].ComponentDic [serial].EnglishTxt = cnAndEng [1];
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].ChineseTxt = cnAndEng [0];
				PanelWindowDic [window_name].ComponentDic [serial].EnglishTxt = cnAndEng [0];
			}
			// Txt starts as the whole cell and may be replaced below; TxtStr always keeps the cell
			// as written.
			PanelWindowDic [window_name].ComponentDic [serial].Txt = data_row [5].ToString ();
			PanelWindowDic [window_name].ComponentDic [serial].TxtStr = data_row [5].ToString ();
			// A leading $ binds TextArea and TextField components to the named variable. For other
			// component types the $ text stays as written, and the Toolbar and Button branches are
			// skipped.
			if (data_row [5].ToString ().StartsWith ("$")) {
				//如果输入类组件设置变量或者视频按钮设置变量，将输入类组件ID绑定变量ID,然后加入字典中，方便给值
				if (PanelWindowDic [window_name].ComponentDic [serial].ComponentType == GUIType.TextArea || PanelWindowDic [window_name].ComponentDic [serial].ComponentType == GUIType.TextField) {
					// The variable must already be defined in the formula table, or the row fails
					// with the F-column error.
					if (Expression.impl.ExpressionManager.IsCreatedVariable (data_row [5].ToString ().Substring (1))) {
						// The binding key is window_serial, for example Main_3. A repeated key
						// only changes the variable, and a SpecialVar is recorded on the first
						// binding only.
						if (InputValueDic.ContainsKey (window_name + "_" + serial)) {
							InputValueDic [window_name + "_" + serial] = data_row [5].ToString ().Substring (1);
						} else {
							InputValueDic.Add (window_name + "_" + serial, data_row [5].ToString ().Substring (1));

							//==CheckVar 生成指定输入控件变量中间值
							if (!Motion_Data.IsVarProcess && Motion_Data.isEditor) {
								string varID = data_row [5].ToString ().Substring (1);
								if (Expression.impl.ExpressionManager.IsCreatedVariable (varID)) {
									SpecialVar var = new SpecialVar ();
									var.VarID = varID;
									var.ExcelName = MotionPlatformData.excelName;
									var.ExcelRow = MotionPlatformData.mainRowNumber + 2;
									var.ExcelContent = "PANEL@" + currentPanelID;
									var.relatedExps = Expression.impl.ExpressionManager.AssociatedExpression (var.VarID);
									CheckVar._SpecialVars.Add (var);
								}
							}
						}
					} else {
						error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，F），该变量在公示表中未定义；";
						return false;
					}

					//如果是变量，则将组件文本赋值为变量当前值
					object value = VariableManager.GetValue (data_row [5].ToString ().Substring (1));
					// A pending value in CheckVar._ChangedVars takes precedence over the
					// variable's current value.
					if (CheckVar._ChangedVars.ContainsKey (data_row [5].ToString ().Substring (1))) {
						value = CheckVar._ChangedVars [data_row [5].ToString ().Substring (1)];
					}
					PanelWindowDic [window_name].ComponentDic [serial].Txt = value.ToString ();

					// In the Examining and Exercising states the input starts empty.
					if (FuncPara.currentMotion == MotionState.Examining || FuncPara.currentMotion == MotionState.Exercising) {
						PanelWindowDic [window_name].ComponentDic [serial].Txt = string.Empty;
					}
				}
			} else if (PanelWindowDic [window_name].ComponentDic [serial].ComponentType == GUIType.Toolbar) {
				//如果是工具栏，则对字符串进行处理，存到字符串数组中
				if (data_row [5].ToString ().Contains (",")) {
					// Toolbar text A,B,C gives three items. Text without a comma leaves
					// ToolbarArray unset.
					PanelWindowDic [window_name].ComponentDic [serial].ToolbarArray = data_row [5].ToString ().Split (',');
				}
			} else if (PanelWindowDic [window_name].ComponentDic [serial].ComponentType == GUIType.Button) {
				//如果是Button，则将按钮文本和列表进行分离
				if (data_row [5].ToString ().Contains ("~")) {
					//按钮文本
					string[] buttonTexts = PanelWindowDic [window_name].ComponentDic [serial].ChineseTxt.Split ('~');
					PanelWindowDic [window_name].ComponentDic [serial].Txt = buttonTexts [0];
					//按钮赋值列表
					List<string> listString = new List<string> ();
					for (int i = 1; i < buttonTexts.Length; i++) {
						listString.Add (buttonTexts [i]);
					}
					if (ButtonValueDic.ContainsKey (window_name + "_" + serial)) {
						ButtonValueDic [window_name + "_" + serial] = listString;
					} else {
						ButtonValueDic.Add (window_name + "_" + serial, listString);
					}
				}
			}

			//Style
			//Normal
			//背景
			if (data_row [6].ToString ().Trim () != string.Empty) {
				Texture2D txtBack = null;
				try {
					// Textures are shared through one cache keyed by trimmed path, so the same
					// image named in several rows is loaded once.
					if (!Texture2DDic.ContainsKey (data_row [6].ToString ().Trim ())) {
						txtBack = (Texture2D)Resources.Load (data_row [6].ToString ().Trim ());
						Texture2DDic.Add (data_row [6].ToString ().Trim (), txtBack);
					} else {
						txtBack = Texture2DDic [data_row [6].ToString ().Trim ()];
					}
					PanelWindowDic [window_name].ComponentDic [serial].Style.normal.background = txtBack;
					PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [0] = data_row [6].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，G），该背景图片路径错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [0] = string.Empty;
			}
			//文字颜色
			if (data_row [7].ToString ().Trim () != string.Empty) {
				Color cl = Color.white;
				// A colour cell such as 255,128,0 or red is parsed by GetColor; bad input fails
				// the row with the H-column error.
				cl = GetColor (data_row [7].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，H），该颜色填写格式错误；";
					return false;
				}
				//存在则赋值
				PanelWindowDic [window_name].ComponentDic [serial].Style.normal.textColor = cl;
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [1] = data_row [7].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [1] = string.Empty;
			}
			//Hover
			//背景
			if (data_row [8].ToString ().Trim () != string.Empty) {
				Texture2D txtBack = null;
				try {
					if (!Texture2DDic.ContainsKey (data_row [8].ToString ().Trim ())) {
						txtBack = (Texture2D)Resources.Load (data_row [8].ToString ().Trim ());
						Texture2DDic.Add (data_row [8].ToString ().Trim (), txtBack);
					} else {
						txtBack = Texture2DDic [data_row [8].ToString ().Trim ()];
					}
					PanelWindowDic [window_name].ComponentDic [serial].Style.hover.background = txtBack;
					PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [2] = data_row [8].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，I），该背景图片路径错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [2] = string.Empty;
			}
			//文字颜色
			if (data_row [9].ToString ().Trim () != string.Empty) {
				Color cl = Color.white;
				cl = GetColor (data_row [9].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，J），该颜色填写格式错误；";
					return false;
				}
				//存在则赋值
				PanelWindowDic [window_name].ComponentDic [serial].Style.hover.textColor = cl;
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [3] = data_row [9].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [3] = string.Empty;
			}
			//Actvie
			//背景
			if (data_row [10].ToString ().Trim () != string.Empty) {
				Texture2D txtBack = null;
				try {
					if (!Texture2DDic.ContainsKey (data_row [10].ToString ().Trim ())) {
						txtBack = (Texture2D)Resources.Load (data_row [10].ToString ().Trim ());
						Texture2DDic.Add (data_row [10].ToString ().Trim (), txtBack);
					} else {
						txtBack = Texture2DDic [data_row [10].ToString ().Trim ()];
					}
					PanelWindowDic [window_name].ComponentDic [serial].Style.active.background = txtBack;
					PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [4] = data_row [10].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，K），该背景图片路径错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [4] = string.Empty;
			}
			//文字颜色
			if (data_row [11].ToString ().Trim () != string.Empty) {
				Color cl = Color.white;
				cl = GetColor (data_row [11].ToString (), ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，L），该颜色填写格式错误；";
					return false;
				}
				//存在则赋值
				PanelWindowDic [window_name].ComponentDic [serial].Style.active.textColor = cl;
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [5] = data_row [11].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].BackgroundStr [5] = string.Empty;
			}
			//FONT
			//判断是否存在此字体
			if (data_row [12].ToString ().Trim () != string.Empty) {
				try {
					Font fontTemp = null;
					if (!FontDic.ContainsKey (data_row [12].ToString ().Trim ())) {
						fontTemp = (Font)Resources.Load (data_row [12].ToString ().Trim ());
						FontDic.Add (data_row [12].ToString ().Trim (), fontTemp);
					} else {
						fontTemp = FontDic [data_row [12].ToString ().Trim ()];
					}
				
					PanelWindowDic [window_name].ComponentDic [serial].Style.font = fontTemp;
					PanelWindowDic [window_name].ComponentDic [serial].FontStr = data_row [12].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，M），字体加载路径错误；";
					return false;
				}
			
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].FontStr = string.Empty;
			}
			if (data_row [13].ToString ().Trim () != string.Empty) {
				try {
					// Font size is parsed as an integer; a decimal value fails the row.
					PanelWindowDic [window_name].ComponentDic [serial].Style.fontSize = int.Parse (data_row [13].ToString ().Trim ());
					PanelWindowDic [window_name].ComponentDic [serial].FontSizeStr = data_row [13].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，N），字体大小填写格式错误；";
					return false;
				}
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].FontSizeStr = string.Empty;
			}
			// An empty style cell resets the style to Normal; English names match in any letter
			// case.
			if (data_row [14].ToString ().Trim () != string.Empty) {
				if (data_row [14].ToString ().Trim ().ToLower () == "normal" || data_row [14].ToString ().Trim ().ToLower () == "正常") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.fontStyle = FontStyle.Normal;
				} else if (data_row [14].ToString ().Trim ().ToLower () == "bold" || data_row [14].ToString ().Trim ().ToLower () == "加粗") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.fontStyle = FontStyle.Bold;
				} else if (data_row [14].ToString ().Trim ().ToLower () == "italic" || data_row [14].ToString ().Trim ().ToLower () == "倾斜") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.fontStyle = FontStyle.Italic;
				} else if (data_row [14].ToString ().Trim ().ToLower () == "boldanditalic" || data_row [14].ToString ().Trim ().ToLower () == "加粗并倾斜") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.fontStyle = FontStyle.BoldAndItalic;
				} else {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，O），字体风格类型填写错误；";
					return false;
				}
				PanelWindowDic [window_name].ComponentDic [serial].FontStyle = data_row [14].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].Style.fontStyle = FontStyle.Normal;
				PanelWindowDic [window_name].ComponentDic [serial].FontStyle = string.Empty;
			}
			// Column P selects one of nine anchors. An empty cell keeps the style's current
			// alignment.
			if (data_row [15].ToString ().Trim () != string.Empty) {
				if (data_row [15].ToString ().Trim ().ToLower () == "middlecenter" || data_row [15].ToString ().Trim ().ToLower () == "中中") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.MiddleCenter;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "middleleft" || data_row [15].ToString ().Trim ().ToLower () == "中左") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.MiddleLeft;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "middleright" || data_row [15].ToString ().Trim ().ToLower () == "中右") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.MiddleRight;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "uppercenter" || data_row [15].ToString ().Trim ().ToLower () == "上中") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.UpperCenter;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "upperleft" || data_row [15].ToString ().Trim ().ToLower () == "上左") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.UpperLeft;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "upperright" || data_row [15].ToString ().Trim ().ToLower () == "上右") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.UpperRight;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "lowercenter" || data_row [15].ToString ().Trim ().ToLower () == "下中") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.LowerCenter;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "lowerleft" || data_row [15].ToString ().Trim ().ToLower () == "下左") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.LowerLeft;
				} else if (data_row [15].ToString ().Trim ().ToLower () == "lowerright" || data_row [15].ToString ().Trim ().ToLower () == "下右") {
					PanelWindowDic [window_name].ComponentDic [serial].Style.alignment = TextAnchor.LowerRight;
				} else {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，P），字体对齐方式填写错误；";
					return false;
				}
				PanelWindowDic [window_name].ComponentDic [serial].FontAalignment = data_row [15].ToString ().Trim ();
			} else {
				PanelWindowDic [window_name].ComponentDic [serial].FontAalignment = string.Empty;
			}
			if (data_row [16].ToString ().Trim () != string.Empty) {
				bool isSet = false;
				try {
					// The toggle state lives in the PanelWindow.ToggleValue table keyed
					// window_serial, while the component keeps only the cell text.
					isSet = bool.Parse (data_row [16].ToString ().Trim ());
					if (PanelWindow.ToggleValue.ContainsKey (window_name + "_" + serial)) {
						PanelWindow.ToggleValue [window_name + "_" + serial] = isSet;
					} else {
						PanelWindow.ToggleValue.Add (window_name + "_" + serial, isSet);
					}
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，Q），Toggle参数填写错误；";
					return false;
				}
				PanelWindowDic [window_name].ComponentDic [serial].ToggleBool = data_row [16].ToString ().Trim ();
			}
			// A slider value in R requires both S and T to be filled; an empty bound fails the row
			// before anything is parsed.
			if (data_row [17].ToString ().Trim () != string.Empty) {
				//拖动条相关
				if (data_row [18].ToString ().Trim () == string.Empty || data_row [19].ToString ().Trim () == string.Empty) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，R），拖动条参数填写不完整；";
					return false;
				}
				try {
					float sliderValue = float.Parse (data_row [17].ToString ().Trim ());
					if (PanelWindow.SliderValue.ContainsKey (window_name + "_" + serial)) {
						PanelWindow.SliderValue [window_name + "_" + serial] = sliderValue;
					} else {
						PanelWindow.SliderValue.Add (window_name + "_" + serial, sliderValue);
					}
					PanelWindowDic [window_name].ComponentDic [serial].SliderValue = data_row [17].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，R），拖动条参数填写错误；";
					return false;
				}
				try {
					PanelWindowDic [window_name].ComponentDic [serial].SliderMinValue = float.Parse (data_row [18].ToString ().Trim ());
					PanelWindowDic [window_name].ComponentDic [serial].SliderMin = data_row [18].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，S），拖动条参数填写错误；";
					return false;
				}
				try {
					PanelWindowDic [window_name].ComponentDic [serial].SliderMaxValue = float.Parse (data_row [19].ToString ().Trim ());
					PanelWindowDic [window_name].ComponentDic [serial].SliderMax = data_row [19].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，T），拖动条参数填写错误；";
					return false;
				}
					
			}
				
			//toolbar
			if (data_row [20].ToString ().Trim () != string.Empty) {
				// The toolbar index must be an integer and is stored in PanelWindow.ToolbarValue
				// under window_serial.
				try {
					int TemToolBarValue = int.Parse (data_row [20].ToString ().Trim ());
					if (PanelWindow.ToolbarValue.ContainsKey (window_name + "_" + serial)) {
						PanelWindow.ToolbarValue [window_name + "_" + serial] = TemToolBarValue;
					} else {
						PanelWindow.ToolbarValue.Add (window_name + "_" + serial, TemToolBarValue);
					}
					PanelWindowDic [window_name].ComponentDic [serial].ToolbarString = data_row [20].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，U），Toolbar参数填写错误；";
					return false;
				}
			}
			//输入框的最大长度
			if (data_row [21].ToString ().Trim () != string.Empty) {
				// The maximum input length must be an integer.
				try {
					PanelWindowDic [window_name].ComponentDic [serial].MaxLengthValue = int.Parse (data_row [21].ToString ().Trim ());
					PanelWindowDic [window_name].ComponentDic [serial].MaxLengthStr = data_row [21].ToString ().Trim ();
				} catch {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，V），MaxLength参数填写错误；";
					return false;
				}
			}
			// A BeginScrollView row without the column W cell is rejected.
			if (PanelWindowDic [window_name].ComponentDic [serial].ComponentType == GUIType.BeginScrollView && data_row [22].ToString ().Trim () == string.Empty) {
				error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，W），ScrollView缺少ScrollView参数；";
				return false;
			}
			
			if (PanelWindowDic [window_name].ComponentDic [serial].ComponentType == GUIType.BeginScrollView && data_row [22].ToString ().Trim () != string.Empty) {
				// The W cell splits on _ into a rect and up to two flags; the rect part itself is
				// comma-separated.
				string[] scrollView = data_row [22].ToString ().Split ('_');
				if (scrollView.Length > 1) {
					try {
						PanelWindowDic [window_name].ComponentDic [serial].ShowHorizontal = bool.Parse (scrollView [1]);
					} catch {
						error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，要指定ScrollView水平滚动条是否显示，请使用　_　＋　true或者false；";
						return false;
					}
				}
				if (scrollView.Length > 2) {
					try {
						PanelWindowDic [window_name].ComponentDic [serial].ShowVertical = bool.Parse (scrollView [2]);
					} catch {
						error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，要指定ScrollView垂直滚动条是否显示，请使用　_　＋　true或者false；";
						return false;
					}
				}
				
				
				Rect sr = GetRect (scrollView [0], ref isRight);
				if (!isRight) {
					error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，应为一个Rect；";
					return false;
				}
				PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect = sr;
				//当显示水平和垂直滚动条时，获取滚动条宽度并进行计算
				float horseWidth = 15f;
				float verticalWidth = 15f;
				if (PanelWindowDic [window_name].WindowSkin) {
					horseWidth = PanelWindowDic [window_name].WindowSkin.horizontalScrollbar.fixedHeight;
					verticalWidth = PanelWindowDic [window_name].WindowSkin.verticalScrollbar.fixedWidth;
				}
				// The content rect is fitted to the component rect according to which bars are
				// shown. With a view of 300 by 200, no skin and both bars, content narrower than
				// 300 becomes 285 wide, and content shorter than 200 becomes 185 tall.
				if (PanelWindowDic [window_name].ComponentDic [serial].ShowHorizontal && PanelWindowDic [window_name].ComponentDic [serial].ShowVertical) {
					if (PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.width <= PanelWindowDic [window_name].ComponentDic [serial].RectValue.width) {
						PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.width = PanelWindowDic [window_name].ComponentDic [serial].RectValue.width - verticalWidth;
					}
					
					if (PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.height <= PanelWindowDic [window_name].ComponentDic [serial].RectValue.height) {
						PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.height = PanelWindowDic [window_name].ComponentDic [serial].RectValue.height - horseWidth;
					}
				} else if (PanelWindowDic [window_name].ComponentDic [serial].ShowHorizontal == false && PanelWindowDic [window_name].ComponentDic [serial].ShowVertical) {
					// With only a vertical bar the width is always forced, here to 300 − 15 − 1 =
					// 284.
					PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.width = PanelWindowDic [window_name].ComponentDic [serial].RectValue.width - verticalWidth - 1;
					if (PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.height <= PanelWindowDic [window_name].ComponentDic [serial].RectValue.height) {
						PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.height = PanelWindowDic [window_name].ComponentDic [serial].RectValue.height - 0;
					}
					
				} else if (PanelWindowDic [window_name].ComponentDic [serial].ShowHorizontal && PanelWindowDic [window_name].ComponentDic [serial].ShowVertical == false) {
					if (PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.width <= PanelWindowDic [window_name].ComponentDic [serial].RectValue.width) {
						PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.width = PanelWindowDic [window_name].ComponentDic [serial].RectValue.width - 0;
					}
					// With only a horizontal bar the height is always forced, here to 200 − 15 − 1
					// = 184.
					PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.height = PanelWindowDic [window_name].ComponentDic [serial].RectValue.height - horseWidth - 1;
					
				} else {
					// With neither bar, both dimensions are forced to the view size minus bar and
					// one.
					PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.width = PanelWindowDic [window_name].ComponentDic [serial].RectValue.width - verticalWidth - 1;
					PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRect.height = PanelWindowDic [window_name].ComponentDic [serial].RectValue.height - horseWidth - 1;
				}

				PanelWindowDic [window_name].ComponentDic [serial].ScrollViewRectString = data_row [22].ToString ().Trim ();
			}
			
			//region
			try {
				// The region cell is area ID followed by ~-separated rects. OriginRect records the
				// rect from column E so the component's original placement is kept.
				if (data_row [TABLE_ROW].ToString () != string.Empty) {
					string[] rectStringList = data_row [TABLE_ROW].ToString ().Split ('~');
					PanelWindowDic [window_name].ComponentDic [serial].AreaID = int.Parse (rectStringList [0]);
					PanelWindowDic [window_name].ComponentDic [serial].AreaRectList = new List<Rect> ();
					bool areaRectIsRight = true;
					for (int i = 0; i < rectStringList.Length - 1; i++) {
						PanelWindowDic [window_name].ComponentDic [serial].AreaRectList.Add (Motion_Compute.RectConversion (rectStringList [1 + i], ref areaRectIsRight));
					}
					PanelWindowDic [window_name].ComponentDic [serial].OriginRect = PanelWindowDic [window_name].ComponentDic [serial].RectValue;
				}
			} catch {
				PanelWindowDic [window_name].ComponentDic [serial].AreaID = 0;
				PanelWindowDic [window_name].ComponentDic [serial].AreaRectList = new List<Rect> ();
			}

			try {
				// Columns Y and Z are optional. A row with fewer columns falls into the catch and
				// gets an empty string.
				if (data_row [24].ToString () != string.Empty) {
					PanelWindowDic [window_name].ComponentDic [serial].btnResponse = data_row [24].ToString ();
				}
			} catch {
				PanelWindowDic [window_name].ComponentDic [serial].btnResponse = string.Empty;
			}
			try {
				if (data_row [25].ToString () != string.Empty) {
					PanelWindowDic [window_name].ComponentDic [serial].btnSetVaraible = data_row [25].ToString ();
				}
			} catch {
				PanelWindowDic [window_name].ComponentDic [serial].btnSetVaraible = string.Empty;
			}

			// Runs after all fields are set, so it sees the row's final values.
			PanelWindowDic [window_name].ComponentDic [serial].IsDefault ();

			return true;
		}

		/// <summary>
		/// 将类型字符串转换为GUI类型
		/// </summary>
		/// <param name="type_str">类型字符串</param>
		/// <param name="is_right">是否属于当前类型</param>
		/// <returns></returns>
		public GUIType GetGUIType (string type_str, ref bool is_right)
		{
			// The flag is reset on entry, so it reflects only this cell.
			is_right = true;
			// Letter case and outer spaces are ignored, so ' Button ' and BUTTON both give Button;
			// Chinese names must match exactly.
			type_str = type_str.Trim ().ToLower ();
			if (type_str == "button" || type_str == "按钮") {
				return GUIType.Button;
			} else if (type_str == "label" || type_str == "标签") {
				return GUIType.Label;
			} else if (type_str == "texture2d" || type_str == "图片") {
				return GUIType.Texture2D;
			} else if (type_str == "textfield" || type_str == "输入框") {
				return GUIType.TextField;
			} else if (type_str == "passwordfield" || type_str == "密码输入框") {
				return GUIType.PasswordField;
			} else if (type_str == "textarea" || type_str == "文字输入框") {
				return GUIType.TextArea;
			} else if (type_str == "toolbar" || type_str == "工具栏") {
				return GUIType.Toolbar;
			} else if (type_str == "toggle" || type_str == "开关") {
				return GUIType.Toggle;
			} else if (type_str == "horizontalslider" || type_str == "水平拖动条") {
				return GUIType.HorizontalSlider;
			} else if (type_str == "verticalslider" || type_str == "垂直拖动条") {
				return GUIType.VerticalSlider;
			} else if (type_str == "beginscrollview" || type_str == "开始滚动区域") {
				return GUIType.BeginScrollView;
			} else if (type_str == "endscrollview" || type_str == "结束滚动区域") {
				return GUIType.EndScrollView;
			} else if (type_str == "box" || type_str == "框") {
				return GUIType.Box;
			} else if (type_str == "window" || type_str == "窗口") {
				return GUIType.Window;
			} else if (type_str == "none" || type_str == "null") {
				return GUIType.None;
			}
			// Unknown text also returns None but clears the flag; that flag is what tells callers
			// the two cases apart.
			is_right = false;
			return GUIType.None;
		}

		/// <summary>
		/// 将字符串转换为Rect
		/// </summary>
		/// <param name="str"></param>
		/// <param name="is_right"></param>
		/// <returns></returns>
		public Rect GetRect (string str, ref bool is_right)
		{
			// Width and height are read before x and y, so position keywords use the parsed size. On a
			// 1920 by 1080 screen, center,middle,400,300 gives x 760, y 390, width 400 and height 300.
			Rect rect = new Rect (0.0f, 0.0f, 100, 100);
			// Both ASCII and full-width commas separate the four parts.
			string[] rect_array = str.Split (new char[]{',', '，'});
			try {
				// The width keyword stretches the rect to the full screen width; height does the
				// same vertically.
				if (rect_array [2].Trim ().ToLower () == "width" || rect_array [2].Trim ().ToLower () == "宽") {
					rect.width = Screen.width;
				} else {
					rect.width = (float)Convert.ToDouble (rect_array [2]);
				}
				
				if (rect_array [3].Trim ().ToLower () == "height" || rect_array [3].Trim ().ToLower () == "高") {
					rect.height = Screen.height;
				} else {
					rect.height = (float)Convert.ToDouble (rect_array [3]);
				}
				
				if (rect_array [0].Trim ().ToLower () == "left" || rect_array [0].Trim ().ToLower () == "左") {
					rect.x = 0;
				} else if (rect_array [0].Trim ().ToLower () == "center" || rect_array [0].Trim ().ToLower () == "中") {
					rect.x = (Screen.width - rect.width) / 2;
				} else if (rect_array [0].Trim ().ToLower () == "right" || rect_array [0].Trim ().ToLower () == "右") {
					// right on a 1920-wide screen gives x = 1920 − 100 = 1820 for width 100.
					rect.x = Screen.width - rect.width;
				} else {
					rect.x = (float)Convert.ToDouble (rect_array [0]);
				}
				
				if (rect_array [1].Trim ().ToLower () == "upper" || rect_array [1].Trim ().ToLower () == "上") {
					rect.y = 0;
				} else if (rect_array [1].Trim ().ToLower () == "middle" || rect_array [1].Trim ().ToLower () == "中") {
					rect.y = (Screen.height - rect.height) / 2;
				} else if (rect_array [1].Trim ().ToLower () == "lower" || rect_array [1].Trim ().ToLower () == "下") {
					rect.y = Screen.height - rect.height;
				} else {
					rect.y = (float)Convert.ToDouble (rect_array [1]);
				}
				
				
				
			} catch {
				// The flag is only ever set to false here, never back to true, so callers start it
				// true. A failed parse still returns whatever fields were set before the failure.
				is_right = false;
			}
			return rect;
		}

		/// <summary>
		/// 将字符串转换为颜色
		/// </summary>
		/// <param name="str"></param>
		/// <param name="is_right"></param>
		/// <returns></returns>
		public Color GetColor (string str, ref bool is_right)
		{
			// White is returned whenever parsing fails.
			Color color = Color.white;
			if (str.Contains (",")) {
				// Exactly three or four comma parts are accepted, each on a 0 to 255 scale.
				string[] rgbStr = str.Split (',');
				try {
					if (rgbStr.Length == 3) {
						// 255,128,0 gives red 1, green about 0.502, blue 0 and alpha 1.
						color = new Color (float.Parse (rgbStr [0]) / 255, float.Parse (rgbStr [1]) / 255, float.Parse (rgbStr [2]) / 255);
					} else if (rgbStr.Length == 4) {
						// A fourth part sets alpha, so 255,0,0,128 is red at about half opacity.
						color = new Color (float.Parse (rgbStr [0]) / 255, float.Parse (rgbStr [1]) / 255, float.Parse (rgbStr [2]) / 255, float.Parse (rgbStr [3]) / 255);
					} else {
						is_right = false;
					}
				} catch {
					is_right = false;
				}
			} else if (str.Trim ().ToLower () == "white" || str.Trim ().ToLower () == "白色") {
				color = Color.white;
			} else if (str.Trim ().ToLower () == "black" || str.Trim ().ToLower () == "黑色") {
				color = Color.black;
			} else if (str.Trim ().ToLower () == "red" || str.Trim ().ToLower () == "红色") {
				color = Color.red;
			} else if (str.Trim ().ToLower () == "yellow" || str.Trim ().ToLower () == "黄色") {
				color = Color.yellow;
			} else if (str.Trim ().ToLower () == "blue" || str.Trim ().ToLower () == "蓝色") {
				color = Color.blue;
			} else if (str.Trim ().ToLower () == "green" || str.Trim ().ToLower () == "绿色") {
				color = Color.green;
			} else if (str.Trim ().ToLower () == "gray" || str.Trim ().ToLower () == "灰白色") {
				color = Color.gray;
			} else if (str.Trim ().ToLower () == "grey" || str.Trim ().ToLower () == "灰色") {
				color = Color.grey;
			} else if (str.Trim ().ToLower () == "cyan" || str.Trim ().ToLower () == "蓝绿色") {
				color = Color.cyan;
			} else {
				// Any other text clears the flag, and the caller reports the column.
				is_right = false;
			}
			return color;
		}


		/// <summary>
		/// PANEL切换之前清空相关存储数据
		/// </summary>
		public void Clear ()
		{
			// The skin, texture and font caches, currentPanelID, ShowAllWindow and the Toggle,
			// Slider and Toolbar tables on PanelWindow are left as they are, so assets loaded for
			// one panel are reused by the next.
			WindowNameList.Clear ();
			PanelWindowDic.Clear ();
			InputValueDic.Clear ();
			ButtonValueDic.Clear ();
			ShowCurrentWindow.Clear ();
		}

		/// <summary>
		/// 得到彼状态下的PANEL数据
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, string> GetStateString (string window_name, string groupIndex)
		{
			// groupIndex is passed straight to the window. An unknown window yields a new empty
			// dictionary instead of null.
			if (PanelWindowDic.ContainsKey (window_name)) {
				return PanelWindowDic [window_name].GetStateString (groupIndex);
			} else {
				return new Dictionary<string, string> ();
			}
		}
	}
}
