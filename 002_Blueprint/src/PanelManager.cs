/*
 * Draws every configured panel as an IMGUI window each frame and routes user input back into the
 * simulation. OnGUI walks the shared PanelData window list, sets each window's title language and
 * position, and hands drawing to ShowPanelWindow. ShowPanelWindow renders the panel's components,
 * extra textures, scroll views and active group. Button clicks raise TriggerManager events and,
 * through BtnSetVar, copy text typed into linked fields into script variables and record the
 * change in CheckVar. Static helpers remove panels at once or after a motion, reset all panel
 * data, load per-panel offset lines from a task file, and compute a button's screen centre.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Blueprint;
using Expression.impl;
using Motion;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using Newtonsoft.Json;

public partial class PanelManager:MonoBehaviour
{
		//所有面板的内容
		public static PanelController PanelData = new PanelController ();
		/// <summary>
		/// Diagram data kept alongside the panels; every path that removes a panel also removes the
		/// diagram stored under the same window name.
		/// </summary>
		public static DiagramController DiagramData = new DiagramController();
		/// <summary>
		/// Scroll view data, removed and cleared together with its panel in the same way as the
		/// diagram data.
		/// </summary>
		public static ScrollViewController ScrollData = new ScrollViewController ();
		/// <summary>
		/// Names queued by AddFollowGeneral. DisappearPanelAfterMotion removes the matching panels
		/// but leaves the names here, so only Clear empties this list.
		/// </summary>
		public static List<string> DisappearAfterMotionList=new List<string>();//需要在动作执行完成后消失的面板名称
		/// <summary>
		/// Object name to scene GameObject, filled from the offset file. It is keyed by object
		/// name, so two lines naming the same object share one entry.
		/// </summary>
		static Dictionary<string,GameObject> OBJDic=new Dictionary<string, GameObject>();
		/// <summary>
		/// Panel name to the object name given on that panel's line of the offset file.
		/// </summary>
		static Dictionary<string,string> panelOBJ=new Dictionary<string, string>();
		/// <summary>
		/// Panel name to the offset parsed from the third field of its line.
		/// </summary>
		static Dictionary<string,Vector2> panelPos=new Dictionary<string, Vector2>();

		/// <summary>
		/// GUI.Window IDs are _startID plus the panel's index in WindowNameList, and
		/// ShowPanelWindow subtracts _startID again to find the panel. For example, ID 170 maps
		/// back to index 2, so this value must not change between OnGUI and the window callbacks.
		/// </summary>
		int _startID = 168;//面板窗口ID初始值，_startID = 随便写的小焦点ID的最大值 + 100；
		/// <summary>
		/// One scroll position shared by every BeginScrollView component in every panel and group,
		/// so all those views scroll together; ScrollIndex views keep their own ScrollPos instead.
		/// </summary>
		Vector2 scrollPos = new Vector2(0,0);

		// Use this for initialization
		void Start ()
		{
				
		}

		/// <summary>
		/// Rebuilds the three offset tables from the task's offset file, one line per panel in the
		/// form panel~object~offset. The tables are cleared first, so calling this again replaces
		/// the data rather than merging it. If the file is absent, the tables stay empty.
		/// </summary>
		public static void InitialPanelPosCorrection() {
			OBJDic.Clear ();
			panelOBJ.Clear ();
			panelPos.Clear ();
			// The path depends on MotionPlatformData.projectName and MotionPlatformData.taskName, so both must be
			// set before this call.
			string path = Application.dataPath+"/Resources/_Sketch/" + MotionPlatformData.projectName + "/"+ MotionPlatformData.taskName +"/_Panel/Panel位置修正.txt";
			if(File.Exists(path)) {
				string str = null;
				using (StreamReader sr=new StreamReader(path))
				// ReadLine returns null at end of file, which ends the loop; an empty file simply
				// leaves the tables empty.
				while ((str = sr.ReadLine()) != null)
				{
					string[] readStr = str.Split(new char[] { '~' });
					// A line must split into exactly three '~' fields. A wrong count is logged,
					// and only that line is skipped.
					if (readStr.Length != 3)
					{
						Debug.LogError(path + "填写格式错误");
					}
					else
					{
						//解析物体名
						GameObject obj = GameObject.Find(readStr[1]);
						// A name that GameObject.Find cannot resolve logs and returns, and Find
						// does not return inactive objects. The remaining lines are then never
						// read, while lines loaded earlier stay in the tables.
						if (obj == null)
						{
							Debug.LogError(path + "填写物体名错误" + readStr[1]);
							return;
						}
						//解析偏差
						bool isRight = true;
						// Vector2Conversion reports a parse failure through isRight rather than an
						// exception. On failure, the rest of the file is abandoned in the same
						// way.
						Vector2 offset = Motion_Compute.Vector2Conversion(readStr[2], ref isRight);
						if (!isRight)
						{
							Debug.LogError(path + "填写错误偏差错误" + readStr[2]);
							return;
						}
						// The three Adds happen only after both fields parsed. Add throws on a
						// duplicate key, so a panel listed twice stops loading with an
						// exception; an object shared by two panels is stored once.
						OBJDic[readStr[1]] = obj;//添加物体
						panelOBJ.Add(readStr[0], readStr[1]);//添加面板对应的物体
						panelPos.Add(readStr[0], offset);//添加面板偏差
					}
				}
			}
		}

		/// <summary>
		/// 位置修正：列在偏差表中的面板跟随其物体，窗口左上角放在物体的屏幕位置（GUI坐标，y向下）加上偏差处
		/// </summary>
		static void PanelPosCorrect(string window_name, ref Rect window_rect) {
			if (!panelPos.ContainsKey (window_name) || FuncPara.MainCameraObj == null || OBJDic [panelOBJ [window_name]] == null)
				return;
			Vector3 screenPos = FuncPara.MainCameraObj.GetComponent<Camera> ().WorldToScreenPoint (OBJDic [panelOBJ [window_name]].transform.position);
			window_rect.x = screenPos.x + panelPos [window_name].x;
			window_rect.y = Screen.height - screenPos.y + panelPos [window_name].y;
		}

		// Update is called once per frame
		void Update ()
		{
		}

		/// <summary>
		/// 在动作执行结束后消失
		/// </summary>
		public static void AddFollowGeneral(string window_name){
			// A name already in the list is ignored, so each panel is queued once.
			if(!DisappearAfterMotionList.Contains(window_name)){
				DisappearAfterMotionList.Add(window_name);
			}
		}
		
		/// <summary>
		/// 动作执行结束后消失面板
		/// </summary>
		public static void DisappearPanelAfterMotion(){
			// Each queued name is acted on only if that panel is currently shown; names of panels
			// already gone are passed over.
			for(int i=0;i<DisappearAfterMotionList.Count;i++){
				int index= PanelData.WindowNameList.IndexOf(DisappearAfterMotionList[i]);
				if(index>-1){
					// The four removals belong together. OnGUI indexes PanelWindowDic by every
					// name in WindowNameList, so a name left in the list after its window entry is
					// removed would fail that lookup on the next frame.
					PanelData.PanelWindowDic.Remove(DisappearAfterMotionList[i]);
					DiagramData.RemoveDiagram(DisappearAfterMotionList[i]);
					// Removing from WindowNameList shifts every later panel down one index, which
					// renumbers their GUI.Window IDs from the next frame.
					PanelData.WindowNameList.RemoveAt(index);//移除面板指针
					ScrollData.RemoveScrollView(DisappearAfterMotionList[i]);
				}
			}
		}
		/// <summary>
		/// Removes one panel immediately, using the same steps as the queued removal; an unknown
		/// name does nothing.
		/// </summary>
		public static void DisappearWindow(string window_name){
			int index= PanelData.WindowNameList.IndexOf(window_name);
			if(index>-1){
				// The dictionary entry goes before the list entry, matching the queued removal, so
				// no name is left pointing at a missing window.
				PanelData.PanelWindowDic.Remove(window_name);
				DiagramData.RemoveDiagram(window_name);
				PanelData.WindowNameList.RemoveAt(index);//移除面板指针
				ScrollData.RemoveScrollView(window_name);
			}
		}
		/// <summary>
		/// Empties panel, diagram, queued and scroll data. The offset tables loaded by
		/// InitialPanelPosCorrection are left untouched.
		/// </summary>
		public static void Clear(){
			PanelData.Clear ();//面板数据
			DiagramData.Clear ();//图示数据
			DisappearAfterMotionList.Clear ();//延时消失面板
			ScrollData.Clear ();
		}

		/// <summary>
		/// Runs for every IMGUI event. Nothing is drawn unless ShowAllWindow is set; otherwise each
		/// panel becomes one GUI.Window, created in WindowNameList order.
		/// </summary>
		void OnGUI()
		{
			if (PanelData.ShowAllWindow) {
				// The default skin applies to any panel that has no WindowSkin of its own.
				GUI.skin = FuncPara.defaultSkin;
				// Depth 1 places these windows behind IMGUI content drawn by scripts with a lower
				// depth value.
				GUI.depth = 1;
				//循环 刷新所有面板
				for (int i = 0; i < PanelData.WindowNameList.Count; i++) {
					// Component 0 of every panel describes the window itself: its title texts,
					// rect and style. Every panel must therefore have an entry 0.
					if (PanelData.PanelWindowDic [PanelData.WindowNameList [i]].WindowSkin != null) {
						GUI.skin = PanelData.PanelWindowDic [PanelData.WindowNameList [i]].WindowSkin;
					}
					// The title is chosen from the English or Chinese text on every pass, so
					// switching PlatformLanguage takes effect without rebuilding any panel.
					if (PlatformLanguage.IsEnglish) {
						PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].Txt = PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].EnglishTxt;
					} else {
						PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].Txt = PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].ChineseTxt;
					}
					// The window rect is passed by reference to PanelPosCorrect before drawing, so
					// whatever rect it leaves is the one GUI.Window uses this frame.
					PanelPosCorrect (PanelData.PanelWindowDic [PanelData.WindowNameList [i]].WindowName, ref PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue);
					if (PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].IsDefaultStyle) {
						// GUI.Window returns the rect after any drag. Storing it back into
						// component 0 keeps a dragged window where it was dropped, and
						// GetButtonPos later reads this origin.
						PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue = GUI.Window (_startID + i, PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue, ShowPanelWindow, PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].Txt);
					} else {
						PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue = GUI.Window (_startID + i, PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue, ShowPanelWindow, PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].Txt, PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].Style);
					}
					// Resets the skin after each window so one panel's custom skin does not carry
					// into the drawing of the next.
					GUI.skin = FuncPara.defaultSkin;
				}
			}
		}

		/// <summary>
		/// Window callback for GUI.Window. It finds the panel from the window ID and then draws in
		/// a fixed order: main components in ComponentIndex order, extra textures, ScrollIndex
		/// scroll views, and finally the active group. Later items paint over earlier ones, and all
		/// rects here are relative to the window's top-left corner.
		/// </summary>
		void ShowPanelWindow(int window_id)
		{
			//获取面板名字
			string window_name = PanelData.WindowNameList [window_id - this._startID];
			for (int j = 0; j<PanelData.PanelWindowDic[window_name].ComponentIndex.Count; j++) {
				//获取每个组件id
				int comp_id = PanelData.PanelWindowDic [window_name].ComponentIndex [j];
				// When a group is active, components listed under it in GroupIDDic are skipped
				// here and drawn from ADDGroupDic after the other content. An empty _windowGroupID
				// means no group, and the && order keeps the GroupIDDic lookup from running in
				// that case.
				if (PanelData.PanelWindowDic [window_name]._windowGroupID!=string.Empty  && PanelData.PanelWindowDic [window_name].GroupIDDic [PanelData.PanelWindowDic [window_name]._windowGroupID].Contains (comp_id)) {
					continue;
				}
				if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.Label){
					//Label
					if (PlatformLanguage.IsEnglish) {
						// Label text is chosen from the language pair on every pass, overwriting
						// Txt.
						PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].Txt = PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].EnglishTxt;
					} else {
						PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].Txt = PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].ChineseTxt;
					}
					//判读字符串是否为变量，是变量则获取变量值
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.StartsWith("$")){
						// Text beginning with '$' names a script variable. For example, "$score"
						// shows VariableManager.GetValue("score") as text, refreshed each frame,
						// so the variable's current value is always displayed.
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							GUI.Label(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.Substring(1)).ToString());
						}
						else{
							GUI.Label(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.Substring(1)).ToString(),PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
						}
					}
					else{
						// Plain text is drawn as stored. IsDefaultStyle chooses the overload that
						// ignores the component's Style.
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							GUI.Label(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt);
						}
						else{
							GUI.Label(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
						}
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.Box){
					//Box
					if (PlatformLanguage.IsEnglish) {
						// Boxes follow the same language and '$' variable rules as labels.
						PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].Txt = PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].EnglishTxt;
					} else {
						PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].Txt = PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].ChineseTxt;
					}
					//判读字符串是否为变量，是变量则获取变量值
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.StartsWith("$")){						
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							GUI.Box(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.Substring(1)).ToString());
						}
						else{
							GUI.Box(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.Substring(1)).ToString(),PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
						}
					}
					else{
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							GUI.Box(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt);
						}
						else{
							GUI.Box(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
						}
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.Button){
					//Button
					if (PlatformLanguage.IsEnglish) {
						// Button text may hold extra '~'-separated fields, and only the part
						// before the first '~' is shown. For example, "Start~x" is displayed as
						// "Start".
						string[] _inpTxt=PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].EnglishTxt.Split(new char[]{'~'});
						PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].Txt = _inpTxt[0];
					} else {
						string[] _inpTxt=PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].ChineseTxt.Split(new char[]{'~'});
						PanelData.PanelWindowDic [window_name].ComponentDic [comp_id].Txt = _inpTxt[0];
					}
					// Conditions are evaluated left to right. GUI.Button comes first so the button
					// is drawn every frame; only after a click are BtnFunction.Allow (with the
					// upper-cased component Name) and the motion state consulted.
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
						//判读字符串是否为变量，是变量则获取变量值
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.StartsWith("$")){	
							// A click raises the trigger named window_component in upper case;
							// panel "Quiz" component 4 gives "QUIZ_4". Buttons whose caption is a
							// variable fire the trigger but never call BtnSetVar.
							if(GUI.Button(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.Substring(1)).ToString()) && BtnFunction.Allow(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Name.ToUpper()) && FuncPara.currentMotion != MotionState.None){
								TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());//调用跳转函数
							}
						}else if(GUI.Button(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt) && BtnFunction.Allow(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Name.ToUpper()) && FuncPara.currentMotion != MotionState.None){
							TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());//调用跳转函数
							// BtnSetVar receives the key in its original case, so ButtonValueDic
							// keys must match the panel name's spelling exactly, unlike the
							// upper-cased trigger name.
							BtnSetVar(window_name+"_"+comp_id);//调用面板控件设置变量函数
						}
					}
					else{if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.StartsWith("$")){
							// Styled buttons repeat the same rules, passing the component's Style.
							if(GUI.Button(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt.Substring(1)).ToString(),PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style) && BtnFunction.Allow(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Name.ToUpper()) && FuncPara.currentMotion != MotionState.None){
								TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());
							}
						}else if(GUI.Button(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style) && BtnFunction.Allow(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Name.ToUpper()) && FuncPara.currentMotion != MotionState.None){
							TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());
							BtnSetVar(window_name+"_"+comp_id);//调用面板控件设置变量函数
						}
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.Texture2D){
					//Texture2D
					GUI.DrawTexture(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style.normal.background);
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.TextField){
					// A MaxLengthValue of 0 means no limit and selects the overloads without a
					// length; any other value caps the typed text. The returned string is stored
					// back in Txt on every pass, which is where BtnSetVar later reads the input.
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue==0){
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt);
						}
						else{
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
						}
					}
					else{
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue);
						}
						else{
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
						}
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.TextArea){
					//TextArea
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue==0){						
						// Text areas follow the same rule that 0 means unlimited, and also store
						// their text back in Txt.
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt);
						}
						else{
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);					
						}
					}
					else{
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue);
						}
						else{
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);					
						}
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.PasswordField){
					//PasswordField
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue==0){						
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							// Password fields mask each character with '*' on screen, while Txt
							// still holds the typed text for BtnSetVar.
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,'*');
						}
						else{
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,'*',PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);					
						}
					}
					else{
						if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,'*',PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue);
						}
						else{
							PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,'*',PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].MaxLengthValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);					
						}
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.Toggle){
					// Toggle state lives in PanelWindow.ToggleValue under the key window_component
					// in its original case, such as "Quiz_4". The indexer read throws if that key
					// was never created, so the entry must exist before the panel is shown.
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
						PanelWindow.ToggleValue[window_name + "_" + comp_id]=GUI.Toggle(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelWindow.ToggleValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt);
					}
					else{
						PanelWindow.ToggleValue[window_name + "_" + comp_id]=GUI.Toggle(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelWindow.ToggleValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Txt,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.Toolbar){
					// The toolbar's selected index is kept in PanelWindow.ToolbarValue under the
					// same window_component key, with captions taken from ToolbarArray; the key
					// must already exist.
					if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].IsDefaultStyle){
						PanelWindow.ToolbarValue[window_name + "_" + comp_id]=GUI.Toolbar(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelWindow.ToolbarValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ToolbarArray);
					}
					else{
						PanelWindow.ToolbarValue[window_name + "_" + comp_id]=GUI.Toolbar(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelWindow.ToolbarValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ToolbarArray,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].Style);
					}
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.HorizontalSlider){
					// Horizontal and vertical sliders share PanelWindow.SliderValue. GUI keeps the
					// returned value within SliderMinValue and SliderMaxValue.
					PanelWindow.SliderValue[window_name + "_" + comp_id]=GUI.HorizontalSlider(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelWindow.SliderValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].SliderMinValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].SliderMaxValue);
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.VerticalSlider){
					PanelWindow.SliderValue[window_name + "_" + comp_id]=GUI.VerticalSlider(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,PanelWindow.SliderValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].SliderMinValue,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].SliderMaxValue);
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.BeginScrollView){
					// Opens a scroll area with the shared scrollPos. The components that follow in
					// ComponentIndex, up to an EndScrollView entry, draw inside it, so each Begin
					// needs a matching End later in the same list.
					scrollPos = GUI.BeginScrollView(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].RectValue,scrollPos,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ScrollViewRect,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ShowHorizontal,PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ShowVertical); 
				}
				else if(PanelData.PanelWindowDic[window_name].ComponentDic[comp_id].ComponentType== GUIType.EndScrollView){
					// Closes the innermost open scroll area; an End without an earlier Begin in
					// the same window unbalances the IMGUI clip stack.
					GUI.EndScrollView(); 
				}
			}
			// Extra components are drawn after the main list, so they appear on top. Only
			// Texture2D entries are drawn here; any other type is passed over.
			for (int j = 0; j<PanelData.PanelWindowDic[window_name].ExtComponentIndex.Count; j++) {
				PanelComponent comp =PanelData.PanelWindowDic [window_name].ExtComponentDic [PanelData.PanelWindowDic [window_name].ExtComponentIndex [j]];
				if (comp.ComponentType == GUIType.Texture2D) {
					// The texture comes from the style's normal background, so the component must
					// carry a Style even when it is only an image.
					GUI.DrawTexture (comp.RectValue, comp.Style.normal.background);
				}
			}
			// Each configured scroll view keeps its own ScrollPos, written back after
			// BeginScrollView, and shows its ShowComponent entries as labels inside
			// ScrollViewRect.
			for (int j = 0; j<PanelData.PanelWindowDic[window_name].ScrollIndex.Count; j++) {
				ScrollViewComponent scroll_view_comp = PanelData.PanelWindowDic [window_name].ScrollDic [PanelData.PanelWindowDic [window_name].ScrollIndex [j]];
				scroll_view_comp.ScrollPos = GUI.BeginScrollView (scroll_view_comp.StartView.RectValue, scroll_view_comp.ScrollPos, scroll_view_comp.StartView.ScrollViewRect, scroll_view_comp.ShowHorizon, scroll_view_comp.ShowVertical); 
				for (int k = 0; k < scroll_view_comp.ShowComponent.Count; k++) {
					if (scroll_view_comp.ShowComponent [k].IsDefaultStyle) {
						// These labels show Txt as stored, without the language switch or the '$'
						// variable handling of the main components.
						GUI.Label (scroll_view_comp.ShowComponent [k].RectValue, scroll_view_comp.ShowComponent [k].Txt);
					} else {
						GUI.Label (scroll_view_comp.ShowComponent [k].RectValue, scroll_view_comp.ShowComponent [k].Txt, scroll_view_comp.ShowComponent [k].Style);
					}
				}
				// Begin and End are paired inside the loop, so a scroll view here never stays open
				// into the group drawing that follows.
				GUI.EndScrollView ();
			}
			//显示Group
			if(PanelData.PanelWindowDic[window_name]._windowGroupID!=string.Empty){
				// The group id keys both ADDGroupIDIndex, which gives the draw order, and
				// ADDGroupDic, which holds the components. Both must have an entry for any id
				// assigned to _windowGroupID.
				string current_scroll_view = PanelData.PanelWindowDic [window_name]._windowGroupID;
				for(int j=0;j<PanelData.PanelWindowDic[window_name].ADDGroupIDIndex[PanelData.PanelWindowDic[window_name]._windowGroupID].Count;j++){
					int comp_id = PanelData.PanelWindowDic [window_name].ADDGroupIDIndex [PanelData.PanelWindowDic [window_name]._windowGroupID] [j];
					// Group components use Txt as stored, with no language switch, but keep the
					// '$' variable rule.
					if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.Label){
						//Label
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.StartsWith("$")){
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								GUI.Label(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.Substring(1)).ToString());
							}
							else{
								GUI.Label(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.Substring(1)).ToString(),PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
							}
						}
						else{
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								GUI.Label(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt);
							}
							else{
								GUI.Label(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
							}
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.Box){
						//Box
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.StartsWith("$")){
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								GUI.Box(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.Substring(1)).ToString());
							}
							else{
								GUI.Box(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.Substring(1)).ToString(),PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
							}
						}
						else{
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								GUI.Box(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt);
							}
							else{
								GUI.Box(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
							}
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.Button){
						//Button
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
							//判读字符串是否为变量，是变量则获取变量值
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.StartsWith("$")){	
								// Group buttons are gated only by the motion state, not by
								// BtnFunction.Allow. They use the same window_component trigger
								// naming as main components, so a group id equal to a main id
								// raises the same trigger name.
								if(GUI.Button(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.Substring(1)).ToString()) && FuncPara.currentMotion != MotionState.None){
									TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());
								}
							}else if(GUI.Button(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt) && FuncPara.currentMotion != MotionState.None){
								TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());
								BtnSetVar(window_name+"_"+comp_id);//调用面板控件设置变量函数
							}
						}
						else{if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.StartsWith("$")){
								if(GUI.Button(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,VariableManager.GetValue(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt.Substring(1)).ToString(),PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style) && FuncPara.currentMotion != MotionState.None){
									TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());
								}
							}else if(GUI.Button(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style) && FuncPara.currentMotion != MotionState.None){
								TriggerManager.GUIButtonEvent((window_name+"_"+comp_id).ToUpper());
								BtnSetVar(window_name+"_"+comp_id);//调用面板控件设置变量函数
							}
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.Texture2D){
						//Texture2D
						GUI.DrawTexture(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style.normal.background);
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.TextField){
						// Text typed here is stored in the ADDGroupDic component, while BtnSetVar
						// reads only ComponentDic entries.
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue==0){
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt);
							}
							else{
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
							}
						}
						else{
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue);
							}
							else{
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
							}
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.TextArea){
						//TextArea
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue==0){						
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt);
							}
							else{
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);					
							}
						}
						else{
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue);
							}
							else{
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.TextArea(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);					
							}
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.PasswordField){
						//PasswordField
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue==0){						
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,'*');
							}
							else{
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,'*',PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);					
							}
						}
						else{
							if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,'*',PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue);
							}
							else{
								PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt=GUI.PasswordField(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,'*',PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].MaxLengthValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);					
							}
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.Toggle){
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
							// Group toggles, toolbars and sliders read and write the same
							// PanelWindow keys as a main component with the same id would, so
							// those keys must exist for group ids as well.
							PanelWindow.ToggleValue[window_name + "_" + comp_id]=GUI.Toggle(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelWindow.ToggleValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt);
						}
						else{
							PanelWindow.ToggleValue[window_name + "_" + comp_id]=GUI.Toggle(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelWindow.ToggleValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Txt,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.Toolbar){
						if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].IsDefaultStyle){
							PanelWindow.ToolbarValue[window_name + "_" + comp_id]=GUI.Toolbar(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelWindow.ToolbarValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ToolbarArray);
						}
						else{
							PanelWindow.ToolbarValue[window_name + "_" + comp_id]=GUI.Toolbar(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelWindow.ToolbarValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ToolbarArray,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].Style);
						}
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.HorizontalSlider){
						PanelWindow.SliderValue[window_name + "_" + comp_id]=GUI.HorizontalSlider(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelWindow.SliderValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].SliderMinValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].SliderMaxValue);
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.VerticalSlider){
						PanelWindow.SliderValue[window_name + "_" + comp_id]=GUI.VerticalSlider(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,PanelWindow.SliderValue[window_name + "_" + comp_id],PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].SliderMinValue,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].SliderMaxValue);
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.BeginScrollView){
						// Group scroll areas also use the shared scrollPos, with the same Begin
						// and End pairing rule as the main list.
						scrollPos = GUI.BeginScrollView(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].RectValue,scrollPos,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ScrollViewRect,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ShowHorizontal,PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ShowVertical); 
					}
					else if(PanelData.PanelWindowDic[window_name].ADDGroupDic[current_scroll_view][comp_id].ComponentType== GUIType.EndScrollView){
						GUI.EndScrollView(); 
					}
				}
			}
			// Dragging is allowed in the editor or while a motion is not stopped. Called last with
			// no rect, DragWindow makes the whole window a drag handle, while the controls drawn
			// above still receive their own clicks first.
			if(Motion_Data.isEditor || FuncPara.currentMotion != MotionState.None){
				GUI.DragWindow ();
			}
		}

		/// <summary>
		/// Copies the text of every field linked to button id into its script variable.
		/// ButtonValueDic[id] lists field references of the form panel_component, and InputValueDic
		/// maps each one to a variable name. References missing from InputValueDic are passed over
		/// silently; malformed ones are logged and skipped, and the loop continues.
		/// </summary>
		void BtnSetVar(string id){
			if (PanelData.ButtonValueDic.ContainsKey (id)) {
				for (int i=0; i<PanelData.ButtonValueDic[id].Count; i++) {
					string value_name=PanelData.ButtonValueDic[id][i];
					if(PanelData.InputValueDic.ContainsKey(value_name)){
						//解析面板名称和component名
						string[] panel_txt_name=value_name.Split(new char[]{'_'});
						// Exactly one '_' is accepted. "Quiz_3" gives panel "Quiz" and component
						// 3, while a panel name that itself contains '_' splits into more parts
						// and is rejected.
						if(panel_txt_name.Length!=2){
							Debug.LogError("按钮："+id+"，对应提交确认的TextField："+value_name+"，该Field填写格式错误；");
							continue;
						}
						int txt_num=0;
						try{
							// int.Parse throws on text such as "Quiz_a"; the catch turns that into
							// a logged skip of this entry only.
							txt_num=int.Parse(panel_txt_name[1]);
						}catch{
							Debug.LogError("按钮："+id+"，对应提交确认的TextField："+value_name+"，该Field填写格式错误；");
							continue;
						}
						string txt=string.Empty;
						//获取面板中Field对应数值
						if(PanelData.PanelWindowDic.ContainsKey(panel_txt_name[0]) && PanelData.PanelWindowDic[panel_txt_name[0]].ComponentDic.ContainsKey(txt_num)){
							txt=PanelData.PanelWindowDic[panel_txt_name[0]].ComponentDic[txt_num].Txt;
						}
						else{
							Debug.LogError("按钮："+id+"，对应提交确认的TextField："+value_name+"，该Field填写格式错误，无法在表格中找到；");
							continue;
						}
						//判断value类型
						float value_float = 0;
						// The variable's current type decides the conversion. A variable that is
						// neither float nor string receives no value and is not recorded.
						if(ExpressionManager.GetCurrentType(PanelData.InputValueDic[value_name])==typeof(float)){
							// float.TryParse uses the current culture. For example, "3.5" sets
							// 3.5, while "abc" logs and skips without touching the variable.
							if(float.TryParse(txt,out value_float)){
								VariableManager.SetValue(PanelData.InputValueDic[value_name],value_float,false);
								// A change is recorded only for variables that ExpressionManager
								// reports as created, and only when Motion_Data.IsVarProcess is
								// false; the variable is set either way.
								if (ExpressionManager.IsCreatedVariable (PanelData.InputValueDic [value_name]) && !Motion_Data.IsVarProcess) {
									// index_str is only logged. The record key is excelName_row,
									// where row is mainRowNumber+2; for example, sheet "Main" at
									// mainRowNumber 5 gives "Main_7".
									string index_str=MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2)+"_"+PanelData.InputValueDic[value_name];
									Debug.Log("记录输入变量 :"+index_str);
									// _AllChangedVars keeps a per-variable history keyed by that
									// sheet-row key. A new variable gets a new inner dictionary, a
									// new row is added, and a repeated row is overwritten with the
									// latest value.
									if(!CheckVar._AllChangedVars.ContainsKey(PanelData.InputValueDic[value_name])){
										Dictionary<string,object> _change=new Dictionary<string, object>();
										_change.Add(MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2),value_float);
										CheckVar._AllChangedVars.Add(PanelData.InputValueDic[value_name],_change);
									}
									else if(!CheckVar._AllChangedVars[PanelData.InputValueDic[value_name]].ContainsKey(MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2))){
										CheckVar._AllChangedVars[PanelData.InputValueDic[value_name]].Add(MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2),value_float);
									}
									else{
										CheckVar._AllChangedVars[PanelData.InputValueDic[value_name]][MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2)]=value_float;
									}
									// _ChangedVars holds only the most recent value of each
									// variable, adding it or overwriting the earlier one.
									if(!CheckVar._ChangedVars.ContainsKey(PanelData.InputValueDic[value_name])){
										CheckVar._ChangedVars.Add(PanelData.InputValueDic[value_name],value_float);
									}
									else{
										CheckVar._ChangedVars[PanelData.InputValueDic[value_name]]=value_float;
									}
								}
							}
							else{
								Debug.LogError("按钮："+id+"，对应提交确认的TextField："+value_name+"，该Field填写内容不是float类型；");
								continue;
							}
						}
						else if(ExpressionManager.GetCurrentType(PanelData.InputValueDic[value_name])==typeof(string)){
							// String variables take the text exactly as typed, including an empty
							// field, and are recorded in the same way as floats.
							VariableManager.SetValue(PanelData.InputValueDic[value_name],txt,false);
							if(ExpressionManager.IsCreatedVariable(PanelData.InputValueDic[value_name]) && !Motion_Data.IsVarProcess){
								string index_str=MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2)+"_"+PanelData.InputValueDic[value_name];
								Debug.Log("记录输入变量 :"+index_str);
								if(!CheckVar._AllChangedVars.ContainsKey(PanelData.InputValueDic[value_name])){
									Dictionary<string,object> _change=new Dictionary<string, object>();
									_change.Add(MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2),txt);
									CheckVar._AllChangedVars.Add(PanelData.InputValueDic[value_name],_change);
								}
								else if(!CheckVar._AllChangedVars[PanelData.InputValueDic[value_name]].ContainsKey(MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2))){
									CheckVar._AllChangedVars[PanelData.InputValueDic[value_name]].Add(MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2),txt);
								}
								else{
									CheckVar._AllChangedVars[PanelData.InputValueDic[value_name]][MotionPlatformData.excelName+"_"+(MotionPlatformData.mainRowNumber+2)]=txt;
								}
								if(!CheckVar._ChangedVars.ContainsKey(PanelData.InputValueDic[value_name])){
									CheckVar._ChangedVars.Add(PanelData.InputValueDic[value_name],txt);
								}
								else{
									CheckVar._ChangedVars[PanelData.InputValueDic[value_name]]=txt;
								}
							}
						}
					}
				}
				//检测变量有重大变化 则对执行步骤进行检测
				if(PanelData.ButtonValueDic[id].Count>0){
					// checkInput is raised whenever the button has any linked fields, even if
					// every entry was skipped above.
					FuncPara.checkInput=true;
				}
			}
		}
		/// <summary>
		/// Returns a button's centre from an id such as "Quiz_4", comparing the panel name
		/// case-insensitively and reporting success through is_right. The x centre is shifted 8
		/// pixels left, and then the window origin from component 0 is added. A button at
		/// (10,20,100,30) in a window at (200,50) gives x = 10+50-8+200 = 252 and y = 20+15+50 =
		/// 85.
		/// </summary>
		public static Vector2 GetButtonPos(string button_name,ref bool is_right ){
			string[] text = button_name.Split (new char[]{ '_' });
			// Ids without exactly one '_' fail before any panel is searched.
			if (text.Length != 2) {
				is_right=false;
				Debug.LogError ("按钮ID："+button_name+"，按钮名字错误，找不到该ID对应的按钮！");
				return new Vector2(0,0);
			}
			int number = 0;
			try{
				// A non-numeric component part throws in int.Parse and is reported as a failure
				// with a (0,0) result.
				number=int.Parse(text[1]);
			}catch{
				is_right=false;
				Debug.LogError ("按钮ID："+button_name+"，按钮名字错误，找不到该ID对应的按钮！");
				return new Vector2(0,0);
			}
			for (int i = 0; i < PanelData.WindowNameList.Count; i++) {
				// Upper-casing both sides lets the upper-cased trigger names, such as "QUIZ_4",
				// find their panels.
				if (PanelData.WindowNameList[i].ToUpper()==text[0].ToUpper()) {
					Vector2 pos=Vector2.zero;
					// A main component with this number sets the position first.
					if(PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic.ContainsKey (number)){
						pos.x = PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [number].RectValue.x+PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [number].RectValue.width / 2f-8f;
						pos.y = PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [number].RectValue.y+PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [number].RectValue.height / 2f;
						pos.x += PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue.x;
						pos.y += PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue.y;
						is_right=true;
					}
					string current_name= PanelData.WindowNameList [i];
					// When a group is active, the component with this number in the group's
					// ADDGroupDic replaces that position, so the group takes precedence. A
					// number absent from that group leaves the main position in place.
					if(PanelData.PanelWindowDic [current_name]._windowGroupID!=string.Empty && PanelData.PanelWindowDic [current_name].ADDGroupDic[PanelData.PanelWindowDic [current_name]._windowGroupID].ContainsKey(number)){
						string current_scroll_view=PanelData.PanelWindowDic [current_name]._windowGroupID;
						pos.x = PanelData.PanelWindowDic [current_name].ADDGroupDic[current_scroll_view] [number].RectValue.x+PanelData.PanelWindowDic [current_name].ADDGroupDic[current_scroll_view] [number].RectValue.width / 2f-8f;
						pos.y = PanelData.PanelWindowDic [current_name].ADDGroupDic[current_scroll_view] [number].RectValue.y+PanelData.PanelWindowDic [current_name].ADDGroupDic[current_scroll_view] [number].RectValue.height / 2f;
						pos.x += PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue.x;
						pos.y += PanelData.PanelWindowDic [PanelData.WindowNameList [i]].ComponentDic [0].RectValue.y;
						is_right=true;
					}
					// Only a successful result stops the search; otherwise later panels whose
					// names match are tried.
					if(is_right){
						return pos;
					}
				}
			}
			// Reached when no shown panel yields a position; the caller gets (0,0) and is_right
			// set to false.
			is_right=false;
			Debug.LogError ("按钮ID："+button_name+"，按钮名字错误，找不到该ID对应的按钮！");
			return new Vector2(0,0);
		}
}
