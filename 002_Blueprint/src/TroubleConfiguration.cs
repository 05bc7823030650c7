/*
 * Drives a three-step IMGUI dialog for setting up an exam's faults and writes the result to the
 * task's spreadsheet. Pressing C opens it, but only in case mode and only when the spreadsheet
 * exists; opening resets every selection and calls TroubleManager.Initial before the fault
 * dictionaries are read. Step 0 takes and checks a fault count, step 1 picks at most one specific
 * fault per component, and step 2 toggles the areas for random faults. Finishing writes three rows
 * to the sheet and copies the file to the desktop. An error popup that hides itself after a few
 * seconds reports bad input.
 */
using UnityEngine;
using System.Collections.Generic;
using Motion.MotionPlatform;

public class TroubleConfiguration : MonoBehaviour {
		
		bool showTroubleConfiguration;
		Rect rect_TroubleConfiguration;
		Texture2D biankuangTex2D,bgChangeTex2D;
		float vSliderValue;
		float progressHeight;
		
		/// <summary>
		/// Current page of the dialog: 0 is the count, 1 the specific faults, 2 the areas. Only the
		/// step-0 check can move it from 0 to 1.
		/// </summary>
		int configurationStep;
		
		/// <summary>
		/// Raw text from the count field. By the time step 1 reads it with int.Parse, the step-0
		/// check has already parsed it.
		/// </summary>
		string configurationCount=string.Empty;
		
		bool showSpecifiedTrouble;
		string specifiedComponentName;
		/// <summary>
		/// OBJNames of the chosen faults, kept in step with specifiedTrouble. Step 1 uses it to
		/// colour component buttons blue.
		/// </summary>
		List<string> specifiedTroubleCopoment=new List<string>();
		List<TroubleUnit> specifiedTrouble=new List<TroubleUnit>();
		
		/// <summary>
		/// Areas for random faults. Every area is selected each time the dialog opens.
		/// </summary>
		List<string> specifiedArea=new List<string>();
		
		GUISkin windowGUISin;
		GUIStyle textFiledGUIStyle=new GUIStyle();
		Vector2 scrollPositon=new Vector2(0,0);
		/// <summary>
		/// Top-left corner of the component button that was clicked. The fault popup is drawn 30 px
		/// below it.
		/// </summary>
		Vector2 rect_SpecifiedComponentRect;
		Rect rect_selectRect;
		Rect rect_ErrorWindow;
		GUIStyle tipsWindowStyle=new GUIStyle();
		bool showError;
		string errorString;
		float totalTime=2f;//错误窗口出现的时间
		float currentTime;
		
		void Start(){
				rect_TroubleConfiguration=new Rect(Screen.width/2-290,Screen.height/2-170,580,340);
				
				bgChangeTex2D=Resources.Load("_Sketch/Texture/SystemConfiguration/颜色选择背景框") as Texture2D;
				biankuangTex2D=Resources.Load("_Sketch/Texture/CustomMenu/InputBar01") as Texture2D;
				
				Texture2D tipsTex2D=Resources.Load("_Sketch/Texture/ExerciseTips/提示框") as Texture2D;
				tipsWindowStyle.normal.background=tipsTex2D;
				rect_ErrorWindow=new Rect(Screen.width/2-148,Screen.height/2-74,296,149);

		windowGUISin=Resources.Load("_Sketch/GUISkin/GeneralSkin2") as GUISkin;
		
		textFiledGUIStyle.font=FuncPara.defaultFont;
		textFiledGUIStyle.fontSize=17;
		textFiledGUIStyle.alignment=TextAnchor.MiddleLeft;
		textFiledGUIStyle.normal.background=biankuangTex2D;
		textFiledGUIStyle.contentOffset=new Vector2(5f,0f);
		textFiledGUIStyle.normal.textColor=Color.white;
		}
		
		/// <summary>
		/// The skin's window style is swapped in only while the dialog window is drawn. The error
		/// window is drawn after the dialog, so it appears on top.
		/// </summary>
		void OnGUI(){
				
				if(showTroubleConfiguration){
						GUIStyle oldWindow=GUI.skin.window;
						GUI.skin.window=windowGUISin.window;
						rect_TroubleConfiguration=GUI.Window(1198,rect_TroubleConfiguration,DrawConfirationWindow,string.Empty);
						GUI.skin.window=oldWindow;
				}
				
				if(showError){
						
						rect_ErrorWindow=GUI.Window(11102,rect_ErrorWindow,DrawErrorWindow,string.Empty,tipsWindowStyle);
				}
		}
		
		/// <summary>
		/// Only sets the flags. Update hides the popup again once currentTime reaches totalTime.
		/// </summary>
		void StartShowErrorWindow(string tmpMsg){
				
				showError=true;
				errorString=tmpMsg;
				
		}
		
		void DrawErrorWindow(int id){
				GUIStyle savedLabelStyle=new GUIStyle(GUI.skin.label);
				GUI.skin.label=FuncPara.defaultSkin.label;
				GUI.skin.label.font=FuncPara.defaultFont;
				GUI.skin.label.fontSize=19;
				GUI.skin.label.normal.textColor=Color.black;
				GUI.Label(new Rect(70,50,200,60),errorString);
				
				GUI.DragWindow();
				GUI.skin.label=savedLabelStyle;
		}
		
		void DrawConfirationWindow(int id){
				GUIStyle savedLabelStyle=new GUIStyle(GUI.skin.label);
				GUI.skin.label=FuncPara.defaultSkin.label;
				GUI.skin.label.font=FuncPara.defaultFont;
				GUI.skin.label.fontSize=28;
				GUI.skin.label.normal.textColor=Color.white;
				GUI.Label(new Rect(225,-2,200,100),"故障配置");
				// Hides the dialog without clearing the selections. The next C press clears them
				// anyway through StartConfiguration.
				if(GUI.Button(new Rect(535,2,35,35),string.Empty,FuncPara.sty_Close)){
						showTroubleConfiguration=false;
				}
				
				if(configurationStep==0){
						GUI.skin.label=FuncPara.defaultSkin.label;
						GUI.skin.label.font=FuncPara.defaultFont;
						GUI.skin.label.fontSize=25;
						GUI.skin.label.normal.textColor=Color.white;
						
						
						GUI.skin.textField.normal.textColor=Color.white;
						
						GUI.Label(new Rect(75,150,250,50),"请您设置故障个数:");
						// The field accepts at most 3 characters, so the longest entry is
						// something like "999".
						configurationCount=GUI.TextField(new Rect(300,150,190,50),configurationCount,3,textFiledGUIStyle);
						
						if(GUI.Button(new Rect(460,280,100,40),"下一步")){
								if(CheckConfurationCount()){
										configurationStep++;
								}
						}
				}else if(configurationStep==1){
						GUI.skin.label=FuncPara.defaultSkin.label;
						GUI.skin.label.font=FuncPara.defaultFont;
						GUI.skin.label.fontSize=25;
						GUI.skin.label.normal.textColor=Color.white;
						
						GUI.Label(new Rect(180,50,250,50),"请选择指定的故障");
						
						GUI.DrawTexture(new Rect(10,90,550,180),biankuangTex2D,ScaleMode.StretchToFill);
						
						// Each area takes one row of 40 px, plus one more row for every two
						// components after its first one. An area with 5 components adds (5-1)/2 =
						// 2 rows and takes 120 px. An area with 2 components adds 0 rows, because
						// both share a row in two columns.
						List<string> troubleList=new List<string>(TroubleManager.troubleAreaDic.Keys);
						int countOffset=0;
						for(int i=0;i<TroubleManager.troubleAreaDic.Count;i++){
								
								countOffset+=(TroubleManager.troubleAreaDic[troubleList[i]].Count-1)/2;
						}
						progressHeight=(TroubleManager.troubleAreaDic.Count+countOffset)*40;
						if(showSpecifiedTrouble){
								// The fault popup is 135 px tall and starts 30 px below its
								// anchor. The content must reach at least anchor.y + 170 so the
								// popup can be scrolled fully into view.
								float tmpHeight=rect_SpecifiedComponentRect.y+30+140;
								if(tmpHeight>progressHeight){
										progressHeight=tmpHeight;
								}
						}
						
						GUI.BeginGroup(new Rect(20,100,530,160));
						// The scroll view is only opened when the content is taller than the 160
						// px visible area. The matching EndScrollView checks the same value, which
						// does not change in between.
						if(progressHeight>160){
								scrollPositon=GUI.BeginScrollView(new Rect(0,0,530,160),scrollPositon,new Rect(0,0,510,progressHeight));
						}
						
						// The popup is drawn before the component buttons. Component buttons it
						// covers are skipped further down so they do not paint over it.
						if(showSpecifiedTrouble){
								GUI.DrawTexture(new Rect(rect_SpecifiedComponentRect.x,rect_SpecifiedComponentRect.y+30,180,135),bgChangeTex2D);
								int countSpecifiedTrouble=0;
								for(int i=0;i<TroubleManager.troubleDic[specifiedComponentName].Count;i++){
										// Faults whose troubleAction is empty are not listed.
										// countSpecifiedTrouble counts only the faults that are
										// listed, so the rows have no gaps.
										if(TroubleManager.troubleDic[specifiedComponentName][i].troubleAction!=string.Empty){
												if(specifiedTrouble.Contains(TroubleManager.troubleDic[specifiedComponentName][i])){
														GUI.backgroundColor=Color.blue;
												}else{
														GUI.backgroundColor=Color.white;
												}
												if(GUI.Button(new Rect(rect_SpecifiedComponentRect.x+5,rect_SpecifiedComponentRect.y+40+countSpecifiedTrouble*30,170,30),TroubleManager.troubleDic[specifiedComponentName][i].troubleName)){
														// Only one fault per component is allowed. A fault
														// already chosen for the same OBJName is removed
														// first, so a swap works even at the limit. Example:
														// with a count of 2 and A1 and B1 chosen, clicking
														// A2 removes A1 and then adds A2.
														if(!specifiedTrouble.Contains(TroubleManager.troubleDic[specifiedComponentName][i])){
																TroubleUnit tmp=null;
																
																for(int j=0;j<specifiedTrouble.Count;j++){
																		if(specifiedTrouble[j].OBJName==TroubleManager.troubleDic[specifiedComponentName][i].OBJName){
																				tmp=specifiedTrouble[j];
																				break;
																		}
																}
																if(tmp!=null){
																		specifiedTrouble.Remove(tmp);
																		specifiedTroubleCopoment.Remove(TroubleManager.troubleDic[specifiedComponentName][i].OBJName);
																}
																
																// Caps the number of specific faults at the count
																// entered in step 0. Further picks only show the
																// error popup.
																if(specifiedTrouble.Count<int.Parse(configurationCount))
																{
																		specifiedTrouble.Add(TroubleManager.troubleDic[specifiedComponentName][i]);
																		specifiedTroubleCopoment.Add(TroubleManager.troubleDic[specifiedComponentName][i].OBJName);
																}else{
																		StartShowErrorWindow("指定故障超过配置故障个数");
																}
														}else{
																specifiedTrouble.Remove(TroubleManager.troubleDic[specifiedComponentName][i]);
																specifiedTroubleCopoment.Remove(TroubleManager.troubleDic[specifiedComponentName][i].OBJName);
														}
														// Any pick, whether adding, swapping, removing or
														// refused, closes the popup.
														showSpecifiedTrouble=false;
														
												}
												countSpecifiedTrouble+=1;
												if(specifiedTrouble.Contains(TroubleManager.troubleDic[specifiedComponentName][i])){
														GUI.backgroundColor=Color.white;
												}
										}
								}
						}
						
						List<string> areaList=new List<string>(TroubleManager.troubleAreaDic.Keys);
						
						int offset=0;
						for(int i=0;i<TroubleManager.troubleAreaDic.Count;i++){
								
								// Area names are drawn as buttons in the left column. The
								// component buttons follow to the right.
								if(GUI.Button(new Rect(0,(40*(i+offset)),90,30),areaList[i])){
										
								}
								
								for(int j=0;j<TroubleManager.troubleAreaDic[areaList[i]].Count;j++){
										
										// A component counts as selected when the OBJName of its
										// first fault is in specifiedTroubleCopoment. The same
										// OBJName is used as the button's label.
										if(specifiedTroubleCopoment.Contains(TroubleManager.troubleDic[TroubleManager.troubleAreaDic[areaList[i]][j]][0].OBJName)){
												GUI.backgroundColor=Color.blue;
										}else{
												GUI.backgroundColor=Color.white;
										}
										
										// Two columns 190 px apart, with a new row every two
										// components. For j = 3: x = 100 + 1*190 = 290 and y =
										// 40*(i+offset) + 40.
										Rect btnRect=new Rect(100+j%2*190,(40*(i+offset)+j/2*40),180,30);
										rect_selectRect=new Rect(rect_SpecifiedComponentRect.x,rect_SpecifiedComponentRect.y+30,190,135);
										
										// Skips a button when both its top-left and bottom-left
										// corners fall inside the open popup. Otherwise it would
										// be drawn over the popup and take its clicks.
										if(!(showSpecifiedTrouble&&rect_selectRect.Contains(new Vector2(btnRect.x,btnRect.y))&&rect_selectRect.Contains(new Vector2(btnRect.x,btnRect.y+btnRect.height)))){
												if(GUI.Button(btnRect,TroubleManager.troubleDic[TroubleManager.troubleAreaDic[areaList[i]][j]][0].OBJName)){
														// Clicking another component moves the popup to that
														// button. Clicking the component whose popup is
														// already open closes it.
														if(!showSpecifiedTrouble||(showSpecifiedTrouble&&TroubleManager.troubleAreaDic[areaList[i]][j]!=specifiedComponentName)){
																
																rect_SpecifiedComponentRect=new Vector2(100+j%2*190,(40*(i+offset)+j/2*40));
																specifiedComponentName=TroubleManager.troubleAreaDic[areaList[i]][j];
																showSpecifiedTrouble=true;
																rect_selectRect=new Rect(rect_SpecifiedComponentRect.x,rect_SpecifiedComponentRect.y+30,190,135);
														}else if(showSpecifiedTrouble&&TroubleManager.troubleAreaDic[areaList[i]][j]==specifiedComponentName){
																showSpecifiedTrouble=false;
														}
												}
										}
										if(specifiedTroubleCopoment.Contains(TroubleManager.troubleDic[TroubleManager.troubleAreaDic[areaList[i]][j]][0].OBJName)){
												GUI.backgroundColor=Color.white;
										}
								}
								
								// Adds the same extra rows as the height calculation above, so
								// that later areas start below this area's last row.
								offset+=(TroubleManager.troubleAreaDic[areaList[i]].Count-1)/2;
								
						}
						
						GUI.EndGroup();
						
						if(progressHeight>160){
								GUI.EndScrollView();
						}
						
						
						
						
						if(GUI.Button(new Rect(340,280,100,40),"上一步")){
								configurationStep-=1;
						}
						// Step 1 moves forward without any check. Choosing no specific fault is
						// allowed.
						if(GUI.Button(new Rect(460,280,100,40),"下一步")){
								configurationStep+=1;
						}
						
				}else if(configurationStep==2){
						
						
						GUI.skin.label=FuncPara.defaultSkin.label;
						GUI.skin.label.font=FuncPara.defaultFont;
						GUI.skin.label.fontSize=25;
						GUI.skin.label.normal.textColor=Color.white;
						
						GUI.Label(new Rect(160,50,250,50),"选择随机故障的区域");
						
						GUI.DrawTexture(new Rect(10,90,550,180),biankuangTex2D,ScaleMode.StretchToFill);
						
						List<string> troubleList=new List<string>(TroubleManager.troubleAreaDic.Keys);
						
						for(int i=0;i<TroubleManager.troubleAreaDic.Count;i++){
								if(specifiedArea.Contains(troubleList[i])){
										GUI.backgroundColor=Color.blue;
								}else{
										GUI.backgroundColor=Color.white;
								}
								// Five area buttons per row. For i = 7: x = 20 + 110*2 = 240 and y
								// = 110 + 40*1 = 150.
								if(GUI.Button(new Rect(20+110*(i%5),110+40*(i/5),100,30),troubleList[i])){
										if(!specifiedArea.Contains(troubleList[i])){
												specifiedArea.Add(troubleList[i]);
										}else{
												specifiedArea.Remove(troubleList[i]);
										}
								}
								if(specifiedArea.Contains(troubleList[i])){
										GUI.backgroundColor=Color.white;
								}
						}
						
						if(GUI.Button(new Rect(340,280,100,40),"上一步")){
								configurationStep-=1;
						}
						if(GUI.Button(new Rect(460,280,100,40),"完成")){
								FinishConfiguration();
						}
						
				}
				
				GUI.skin.label=savedLabelStyle;
		}
		
		void Update(){
				
				// The key only opens the dialog when it is closed, so a second press does not
				// reset selections in progress.
				if(Input.GetKeyDown(KeyCode.C)&&CheckConfiguration()&&!showTroubleConfiguration){
						StartConfiguration();
				}
				
				if(showTroubleConfiguration&&configurationStep==1){
						// Scrolls 50 px per unit of wheel axis and clamps to [0,
						// progressHeight-160]. With progressHeight 240, the largest scroll value
						// is 80.
						if(Input.GetAxis("Mouse ScrollWheel")!=0&&progressHeight>160){
								scrollPositon.y-=Input.GetAxis("Mouse ScrollWheel")*50;
								if(scrollPositon.y<0){
										scrollPositon.y=0;
								}else if(scrollPositon.y>(progressHeight-160)){
										scrollPositon.y=progressHeight-160;
								}
						}
				}
				
				if(showError){
						currentTime+=Time.deltaTime;
						if(currentTime>=totalTime){
								showError=false;
								currentTime=0;
						}
				}
		}
		
		/// <summary>
		/// True only in case mode and only when the fault spreadsheet exists under the project and
		/// task folders inside Resources.
		/// </summary>
		bool CheckConfiguration(){
				
				if(FuncPara.taskActive== Task.Case)
				{
			    
			      	string filePath=Application.dataPath+"/Resources/_Sketch/"+MotionPlatformData.projectName+"/"+MotionPlatformData.taskName+"/故障考核.xls";
			        if(System.IO.File.Exists(filePath)){
						    return true;
				    }else{
						    return false;
				    }
			 }else{
	            return false;
		    }
		}
		
		void StartConfiguration(){
				
				showTroubleConfiguration=true;
				
				
				configurationStep=0;
				configurationCount=string.Empty;
				specifiedTrouble.Clear();
				specifiedTroubleCopoment.Clear();
				specifiedArea.Clear();
				
				// Initial runs before troubleAreaDic is read here. Every step of the dialog then
				// reads both dictionaries without further setup.
				TroubleManager.Initial();
				List<string> troubleList=new List<string>(TroubleManager.troubleAreaDic.Keys);
		    	for(int i=0;i<TroubleManager.troubleAreaDic.Count;i++){
						specifiedArea.Add(troubleList[i]);
				}
		}
		
		/// <summary>
		/// Accepts an integer from 1 up to the number of entries in troubleDic. With 12 entries,
		/// "12" passes, while "13", "0", "-1" or "ab" show an error and keep the dialog on step 0.
		/// </summary>
		bool CheckConfurationCount(){
			
				int cnt=0;
				if(!int.TryParse(configurationCount,out cnt)){
						StartShowErrorWindow("故障个数填写格式错误");
						return false;
				}
				if(cnt<=0||cnt>TroubleManager.troubleDic.Count){
						StartShowErrorWindow("故障个数填写个数错误");
						return false;
				}
				
				return true;
		}
		
		void FinishConfiguration(){
				
				string filePath=MotionPlatformData.taskRootPath+MotionPlatformData.taskName+"/故障考核.xls";
				NewExcelOperator excel=new NewExcelOperator();
				string sheetname="故障考核";
				
				// One row per setting: column 0 holds a fixed number, column 1 a label and column
				// 2 the value. The whole grid goes to UpdateData in one call.
				string[,] datas=new string [3,3];
				
				datas[0,0]="2";
				datas[0,1]="考核故障数量";
				datas[0,2]=configurationCount;
				
				string specifiedTroubleStr=string.Empty;
				// IDs are joined with commas in the order they were picked. For example, IDs 5 and
				// 9 give "5,9". With no specific faults the value is an empty string.
				if(specifiedTrouble.Count==1){
						
						specifiedTroubleStr=specifiedTrouble[0].ID;
				}
				if(specifiedTrouble.Count>1){
						
						specifiedTroubleStr=specifiedTrouble[0].ID;
						for(int i=1;i<specifiedTrouble.Count;i++){
								specifiedTroubleStr+=","+specifiedTrouble[i].ID;
						}
				}
				datas[1,0]="3";
				datas[1,1]="指定的考核故障";
				datas[1,2]=specifiedTroubleStr;
				
				string troubleAreaStr=string.Empty;
				// Area names are joined with commas in list order, the same way as the IDs.
				// Deselecting every area stores an empty string.
				if(specifiedArea.Count==1){
						
						troubleAreaStr=specifiedArea[0];
				}
				if(specifiedArea.Count>1){
						
						troubleAreaStr=specifiedArea[0];
						for(int i=1;i<specifiedArea.Count;i++){
								troubleAreaStr+=","+specifiedArea[i];
						}
				}
				datas[2,0]="4";
				datas[2,1]="故障范围（部件所属区域）";
				datas[2,2]=troubleAreaStr;
				
				excel.UpdateData(filePath,sheetname,datas,0);
				
				// The desktop copy overwrites any earlier file of the same name. It is made after
				// UpdateData, so it holds the new values.
				System.IO.File.Copy(filePath,System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory)+"\\故障考核.xls",true);
				showTroubleConfiguration=false;
		}
}
