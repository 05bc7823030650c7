/*
 * Builds line charts from a formula in the expression system and draws them into textures shown as
 * panel components on existing windows. CreateDiagram makes a blank transparent texture, registers
 * it in the window's panel data and tracks it under the key window_id. LoadFromState parses
 * '&'-separated records, binds a time variable into the formula, samples it from the start time to
 * start plus duration and joins the samples with DrawLine. DrawSegment either steps a thin line
 * pixel by pixel or fills a thick line as a quadrilateral with round end caps. The remove and
 * clear methods undo this bookkeeping across the panel data and the controller's dictionaries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using static PanelManager;
using Expression.impl;

namespace Motion.MotionPlatform
{
    //----------------------图表控制器--------------------------------------------
    public class DiagramController
    {        
	    //数据存储的窗口索引
        public Dictionary<string, List<string>> DiagramDataRecorder = new Dictionary<string, List<string>>();	
	    //图表字典  string-图表的ID,DiagramComponent—图表组件
	    public Dictionary<string, DiagramComponent> DiagramDic = new Dictionary<string, DiagramComponent>();		
	    //图表中用到的时间变量的初始值
	    public Dictionary<string, float> TimeVarInitDic = new Dictionary<string, float>();							
	    //时间变量对应的公式的字典
	    public Dictionary<string, string> DiagramFormulaDic = new Dictionary<string, string>();
        //实验群的 Diagram类型的状态组，外键为 窗口ID，内键为 Diagram的ID；
        public Dictionary<string, Dictionary<string, List<DiagramComponent>>> DiagramState = new Dictionary<string, Dictionary<string, List<DiagramComponent>>>();    

        //------------------------------------------------------

        public DiagramController()
        {
            
        }

        //------------------------在窗口中创建图表组件------------------------		
	    public bool CreateDiagram(string window_name,string id,Rect tex_rect,ref string error_info)
	    {		
		    // A diagram can only be attached to a window already present in
		    // PanelData.PanelWindowDic; otherwise error_info is filled and false is returned.
		    if(PanelData.PanelWindowDic.ContainsKey(window_name))
		    {
			    // If the id is already in the window's component index no texture is created; the
			    // existing one is only registered again in DiagramDic if missing there, and the
			    // method still returns true, so callers cannot tell a new diagram from an existing
			    // one.
			    if(!PanelData.PanelWindowDic[window_name].ExtComponentIndex.Contains(id))
			    {
				    // The texture size comes from the rect's width and height truncated to int, so
				    // a rect of 200.7 x 100.2 gives a 200 x 100 texture; the final true argument
				    // requests mipmaps.
				    Texture2D tex = new Texture2D((int)tex_rect.width,(int)tex_rect.height,TextureFormat.ARGB32,true);
					for(int i=0;i<tex.width;i++)
					{
						for(int j=0;j<tex.height;j++)
						{
							// White with zero alpha makes the chart area fully see-through until
							// lines are drawn on it.
							Color pixel_color = new Color(1f,1f,1f,0f);
							tex.SetPixel(i,j,pixel_color);
						}
					}                    
                    // SetPixel only changes the CPU-side copy; Apply uploads it, and without it
                    // the panel would show undefined texture contents.
                    tex.Apply();				
				
				    PanelData.PanelWindowDic[window_name].ExtComponentIndex.Add(id);
				    // The panel component is named window_id, the same composite key used for
				    // DiagramDic below.
				    PanelData.PanelWindowDic[window_name].ExtComponentDic.Add(id,new PanelComponent(window_name+"_"+id));
				    PanelData.PanelWindowDic[window_name].ExtComponentDic[id].RectValue = tex_rect;
				    // For a rect at (10,20) of size 200x100 this stores "10,20,200,100".
				    PanelData.PanelWindowDic[window_name].ExtComponentDic[id].RectStr = tex_rect.x+","+tex_rect.y + "," +
					    tex_rect.width+","+tex_rect.height;
				    PanelData.PanelWindowDic[window_name].ExtComponentDic[id].ComponentType = GUIType.Texture2D;
				    // The texture is shown by using it as the style's normal background, so later
				    // SetPixel plus Apply calls on the same texture change what the panel
				    // displays.
				    PanelData.PanelWindowDic[window_name].ExtComponentDic[id].Style.normal.background = tex;
				
				    // DiagramDic.Add throws if window_id is already a key, so a diagram must not
				    // be in DiagramDic while its id is missing from the window's component index.
				    AddDiagram(window_name,id,tex);
			    }
			    else if(!DiagramDic.ContainsKey(window_name+"_"+id))
			    {
				    AddDiagram(window_name,id,PanelData.PanelWindowDic[window_name].ExtComponentDic[id].Style.normal.background);
			    }
		    }
		    else
		    {
			    // On this path nothing has been created or registered.
			    error_info = "窗口ID： " + window_name + "，当前程序中没有该ID的激活窗口，图表生成失效；";
			    return false;
		    }
		    return true;
	    }
							
	
	    //------------------------重新绘制之前确保绘图区域透明------------------------		
	    public void RepaintDiagram(string window_name,string id)
	    {
		    // Resets every pixel of a known diagram to transparent white before it is drawn again;
		    // unknown keys are ignored.
		    if(DiagramDic.ContainsKey(window_name+"_"+id))
		    {			
			    for(int i=0;i<((Texture)DiagramDic[window_name+"_"+id].Tex).width;i++)
			    {
				    for(int j=0;j<((Texture)DiagramDic[window_name+"_"+id].Tex).height;j++)
				    {
					    Color pixel_color = new Color(1f,1f,1f,0f);
					    DiagramDic[window_name+"_"+id].Tex.SetPixel(i,j,pixel_color);
				    }
			    }
			    // One Apply after the full pixel loop uploads the cleared image in a single step.
			    DiagramDic[window_name+"_"+id].Tex.Apply();
		    }            
	    }
	
	    //---------------------------------------------Clear Diagram-------------------------------------	
	    public void RemoveDiagram(string window_name,string id)
	    {		
		    // Each bookkeeping store is checked on its own, so a diagram that is only partly
		    // registered is still cleaned from every place it appears.
		    if(DiagramDic.ContainsKey(window_name+"_"+id))
		    {
			    DiagramDic.Remove(window_name+"_"+id);
			    // This indexes the recorder without a key check, relying on CreateDiagram adding
			    // the window's list whenever it adds to DiagramDic; only the first matching entry
			    // is removed.
			    for(int i=0;i<DiagramDataRecorder[window_name].Count;i++)
			    {
				    if(DiagramDataRecorder[window_name][i] == window_name+"_"+id)
				    {
					    DiagramDataRecorder[window_name].RemoveAt(i);
					    break;
				    }
			    }
		    }
		
		    // DiagramState's inner key is the plain id, not the window_id composite used by
		    // DiagramDic.
		    if(DiagramState.ContainsKey(window_name))
		    {
			    if(DiagramState[window_name].ContainsKey(id))
			    {	
				    DiagramState[window_name].Remove(id);
			    }
		    }

		    // Removing both the component and its index entry lets CreateDiagram build the same id
		    // again later.
		    if(PanelData.PanelWindowDic.ContainsKey(window_name))
	        {	
			    if(PanelData.PanelWindowDic[window_name].ExtComponentDic.ContainsKey(id))
			    {
				    //删除该控制组	
				    PanelData.PanelWindowDic[window_name].ExtComponentDic.Remove(id);
			    }
			    if(PanelData.PanelWindowDic[window_name].ExtComponentIndex.Contains(id))
			    {
				    PanelData.PanelWindowDic[window_name].ExtComponentIndex.Remove(id);
			    }
		    }
	    }
	
	    // Registers the diagram under window_id. DiagramDataRecorder lists every composite key
	    // created per window, once, so RemoveDiagram(window) can find all of them later.
	    private void AddDiagram(string window_name, string id, Texture2D tex)
	    {
		    DiagramDic.Add(window_name+"_"+id,new DiagramComponent(window_name,id,tex));
		    if(!DiagramDataRecorder.ContainsKey(window_name))
		    {
			    DiagramDataRecorder.Add(window_name,new List<string>());
		    }
		    if(!DiagramDataRecorder[window_name].Contains(window_name+"_"+id))
		    {
			    DiagramDataRecorder[window_name].Add(window_name+"_"+id);
		    }
	    }

	    //------------------------删除窗口中所有图表绘制组件--------------------------		
	    public void RemoveDiagram(string window_name)
	    {
		    // Only the DiagramDic entries listed for the window are removed here; the recorder
		    // list and the window's panel components are left in place.
		    if(DiagramDataRecorder.ContainsKey(window_name))
		    {
			    for(int i=0;i<DiagramDataRecorder[window_name].Count;i++)
			    {
				    if(DiagramDic.ContainsKey(DiagramDataRecorder[window_name][i]))
				    {
					    DiagramDic.Remove(DiagramDataRecorder[window_name][i]);
				    }	
			    }
		    }
		    if(DiagramState.ContainsKey(window_name))
		    {
                // For every diagram that has saved state, a "State_Diagram" entry with Show set to
                // "false" is recorded under window_id, so the saved flow hides it from that point
                // on.
                foreach (string key in DiagramState[window_name].Keys)
                {
                    Hashtable temp_hash = new Hashtable();
                    temp_hash.Add("Show", "false");
                    // States are only recorded while running in the editor with the current motion
                    // set to CreateState.
                    if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                    {
                        MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Diagram", window_name + "_" + key, temp_hash);
                    }
                }
			    // The window's state is dropped after the loop; removing it inside the foreach
			    // would invalidate the key enumeration.
			    DiagramState.Remove(window_name);
		    }
	    }
	
	    //--------------------------------------------------------------	
	    public void Clear()
	    {
		    // TimeVarInitDic and DiagramFormulaDic are not cleared here.
		    DiagramDataRecorder.Clear();
		    DiagramDic.Clear();
            DiagramState.Clear();
	    }
	
	    //-------------------------通过状态加载函数----------------------------	
	    public void LoadFromState(string window_name, Hashtable diagram_hash)
	    {
		    // A "Show" value of "false" in any letter case skips the whole table; a missing "Show"
		    // key makes ToString fail.
		    if(diagram_hash["Show"].ToString().ToUpper() == "FALSE")
		    {
			    return;
		    }	
		
		    bool compute_is_true = true;	
		    // Every key other than "Show" carries one diagram record, and Hashtable key order is
		    // not defined, so records may be drawn in any order.
		    foreach (string key in diagram_hash.Keys)
		    {
			    if(key != "Show")
			    {
				    // Record fields: 0 window, 1 id, 2 rect, 3 sampling step, 4 duration, 5 start
				    // time (optional), 6 formula, 7 horizontal scale, 8 vertical scale, 9 colour,
				    // 10 thickness, 11 variable to set; fields 9 to 11 may be empty.
				    string[] diagram_state = diagram_hash[key].ToString().Split(new char[] { '&' });
				    // The target window comes from the record itself, not from the window_name
				    // argument.
				    string window = diagram_state[0];
				    string id = diagram_state[1];
				    // Any parse error logs and returns from the whole method, so records not yet
				    // handled are skipped while diagrams already drawn stay in place.
				    Rect tex_rect = Motion_Compute.RectConversion(diagram_state[2].Trim(),ref compute_is_true);
				    if(!compute_is_true)
				    {
					    Debug.LogError("Diagram状态转化错误！");									    
					    return;
				    }										
				    string error_info = string.Empty;
				    // After creation the rest of the method reads DiagramDic[window_id], which
				    // CreateDiagram fills for a new id and refills for an existing one.
				    if(!CreateDiagram(window,id,tex_rect,ref error_info))
				    {						
					    Debug.LogError("Diagram状态转化错误！");
					    return;
				    }
					// The trimmed rect text is kept on the diagram so its state can be written
					// back out.
					DiagramDic[window+"_"+id].RectStr = diagram_state[2].Trim();					
				    // A leading '$' means the rest of the field names an expression variable whose
				    // current value is parsed as a float; otherwise the field is a literal number.
				    if(diagram_state[3].StartsWith("$"))
				    {
					    try{
						    DiagramDic[window+"_"+id].Frequency = float.Parse((ExpressionManager.GetValue(diagram_state[3].Substring(1))).ToString());
					    }
					    catch
					    {
						    Debug.LogError("Diagram状态转化错误，采样频率变量有问题！");							    
						    return;
					    }
				    }
				    else
				    {
					    // Frequency is the time step between samples, not samples per second: a
					    // value of 0.5 samples the formula every 0.5 time units.
					    DiagramDic[window+"_"+id].Frequency = Motion_Compute.FloatConversion(diagram_state[3],ref compute_is_true);
					    if(!compute_is_true)
					    {
						    Debug.LogError("Diagram状态转化错误！");
						    return;
					    }																				
				    }					
				    if(diagram_state[4].StartsWith("$"))
				    {
					    try{
						    DiagramDic[window+"_"+id].TotalTime = float.Parse((ExpressionManager.GetValue(diagram_state[4].Substring(1))).ToString());
					    }
					    catch
					    {
						    Debug.LogError("Diagram状态转化错误，持续时间变量有问题！");							    
						    return;
					    }
				    }
				    else
				    {
					    DiagramDic[window+"_"+id].TotalTime = Motion_Compute.FloatConversion(diagram_state[4],ref compute_is_true);
					    if(!compute_is_true)
					    {
						    Debug.LogError("Diagram状态转化错误！");
						    return;
					    }									
				    }
				    // When the start time field is empty the diagram keeps whatever InitTime it
				    // already had.
				    if (diagram_state[5].ToString() != string.Empty)
				    {
					    if (diagram_state[5].StartsWith("$"))
					    {
						    try{
							    DiagramDic[window+"_"+id].InitTime = float.Parse((ExpressionManager.GetValue(diagram_state[5].Substring(1))).ToString());
						    }
						    catch
						    {
							    Debug.LogError("Diagram状态转化错误，初始时间变量有问题！");		
							    return;
						    }
					    }
					    else
					    {
						    DiagramDic[window + "_" + id].InitTime = Motion_Compute.FloatConversion(diagram_state[5], ref compute_is_true);
						    if (!compute_is_true)
						    {
							    Debug.LogError("Diagram状态初始时间转化错误！");
							    return;
						    }
					    }
				    }								
				    // A formula is required; it is rewritten below so that it reads the diagram's
				    // own time variable.
				    string formula = diagram_state[6];
				    if(formula == string.Empty)
				    {
					    Debug.LogError("Diagram状态转化错误！");
					    return;
				    }
				    // The time variable is named window_id, so each diagram samples its formula
				    // independently of the others.
				    string var_name = window+"_"+id;
				    string exp_name = window + "_" + id + "_Exp";
				    bool time_var_vis = false;
				    //将公式中独立的时间变量 t 替换为时间变量名
				    for(int i=0;i<formula.Length;i++)
				    {
					    // Only a standalone 't' is replaced: with window W and id D1,
					    // "2*t+sqrt(t)" becomes "2*W_D1+sqrt(W_D1)", while the t in "sqrt" or "t2"
					    // stays because a letter, digit or '_' touches it.
					    if(formula[i] == 't')
					    {
						    if(i > 0)
						    {
							    // A 't' preceded by a letter, digit or underscore belongs to a
							    // longer identifier and is skipped.
							    if(char.IsLetterOrDigit(formula[i-1]) || formula[i-1] == '_' )
                                {
                                    continue;
                                }
							    else
							    {
								    if( i < formula.Length-1)
								    {
                                        if (char.IsLetterOrDigit(formula[i + 1]) || formula[i + 1] == '_') 
                                        {
                                            continue;
                                        }									    
								    }
							    }	
							    time_var_vis = true;
							    formula = formula.Remove(i,1);
							    formula = formula.Insert(i,var_name);
							    // The index jumps to the last inserted character, so the loop's
							    // i++ resumes after the name and never rescans a 't' inside the
							    // name itself.
							    i = i + var_name.Length-1;
						    }
					        else
					        {
						        if( i <  formula.Length-1)
						        {
							        if(char.IsLetterOrDigit(formula[i+1]) || formula[i+1] == '_') 
                                    {
                                        continue;
                                    }
						        }						
						        time_var_vis = true;
						        formula = formula.Remove(i,1);
						        formula = formula.Insert(i,var_name);
						        i = i + var_name.Length-1;										
					        }
					    }	
				    }			
				
				    // A formula with no standalone t would not vary over time, so the record is
				    // rejected.
				    if(!time_var_vis)
				    {
					    Debug.LogError("Diagram状态转化错误！");				
					    return ;
				    }
				    //创建临时变量存储时间t的值
				    if(!ExpressionManager.IsCreatedVariable(var_name))
				    {				
					    // The time variable is created as a float set to the start time, or reset
					    // to it when it already exists from an earlier load.
					    ExpressionManager.CreateVariable(var_name,"float",DiagramDic[window+"_"+id].InitTime);
				    }
				    else
				    {
					    ExpressionManager.ChangeValue(var_name,DiagramDic[window+"_"+id].InitTime);
				    }
				
				    //根据名称格式获得表达式，如果没有则创建，如果有则更新表达式
				    if(!ExpressionManager.IsCreatedExpression(exp_name))
				    {
					    // The expression is named window_id_Exp; it is compiled once and
					    // recompiled with ChangeExpression on later loads.
					    if(!ExpressionManager.CreateExpression(exp_name,formula))
					    {
						    string error_message = string.Empty;
						    // All compile errors are joined as "(0) msg;(1) msg;" and shown only
						    // in the editor; the generic error is always logged.
						    for(int i=0;i<ExpressionManager.Errors.Count;i++)
						    {
							    error_message = error_message + "(" + i + ") " + ExpressionManager.Errors[i].GetMessage() + ";";
						    }
						    if (Motion_Data.isEditor)
						    {
							    Debug.LogError("公式编译错误: " + error_message);
						    }
						    Debug.LogError("Diagram状态转化错误！");					
						    return;
					    }
					
				    }
				    else
				    {
					    if(!ExpressionManager.ChangeExpression(exp_name,formula))
					    {
						    string error_message = string.Empty;
						    for(int i=0;i<ExpressionManager.Errors.Count;i++)
						    {
							    error_message = error_message + "(" + i + ") " + ExpressionManager.Errors[i].GetMessage() + ";";
						    }
						    if (Motion_Data.isEditor)
						    {
							    Debug.LogError("公式编译错误: " + error_message);
						    }
						    Debug.LogError("Diagram状态转化错误！");										
						    return;
					    }
				    }					
				    DiagramDic[window+"_"+id].VarName = var_name;
				    DiagramDic[window+"_"+id].ExpName = exp_name;
                    DiagramDic[window + "_" + id].FormulaStr = diagram_state[6];
				
				    // These writes go to DiagramData's dictionaries, which are separate from this
				    // class's fields with the same names.
				    if(!DiagramData.TimeVarInitDic.ContainsKey(var_name))
				    {
					    DiagramData.TimeVarInitDic.Add(var_name,DiagramDic[window+"_"+id].InitTime);
				    }
				    else
				    {
					    DiagramData.TimeVarInitDic[var_name] = DiagramDic[window+"_"+id].InitTime;
				    }
				    if(!DiagramData.DiagramFormulaDic.ContainsKey(exp_name))
				    {
					    DiagramData.DiagramFormulaDic.Add(exp_name,formula);
				    }
				    else
				    {
					    DiagramData.DiagramFormulaDic[exp_name] = formula;
				    }
				    // Horizon is pixels per time unit: the point for time t lands at x = t *
				    // Horizon, so t = 0.5 with Horizon 50 gives x = 25.
				    if(diagram_state[7].StartsWith("$"))
				    {
					    try{
						    DiagramDic[window+"_"+id].Horizon = float.Parse((ExpressionManager.GetValue(diagram_state[7].Substring(1))).ToString());
					    }
					    catch
					    {
						    Debug.LogError("Diagram状态转化错误，横轴单位值和像素比率变量有问题！");							    
						    return;
					    }
				    }
				    else
				    {
					    DiagramDic[window+"_"+id].Horizon = Motion_Compute.FloatConversion(diagram_state[7],ref compute_is_true);
					    if(!compute_is_true)
					    {
						    Debug.LogError("Diagram状态转化错误！");
						    return;
					    }																				
				    }
				    // Vertical is pixels per unit of formula value, giving y = value * Vertical;
				    // on a Unity texture y = 0 is the bottom row, so larger values plot higher.
				    if(diagram_state[8].StartsWith("$"))
				    {
					    try{
						    DiagramDic[window+"_"+id].Vertical = float.Parse((ExpressionManager.GetValue(diagram_state[8].Substring(1))).ToString());
					    }
					    catch
					    {
						    Debug.LogError("Diagram状态转化错误，纵轴单位值和像素比率变量有问题！");							    
						    return;
					    }
				    }
				    else
				    {
					    DiagramDic[window+"_"+id].Vertical = Motion_Compute.FloatConversion(diagram_state[8],ref compute_is_true);
					    if(!compute_is_true)
					    {
						    Debug.LogError("Diagram状态转化错误！");
						    return;
					    }																				
				    }					
				    // An empty colour field keeps the component's existing LineColor.
				    if(diagram_state[9] != string.Empty)
				    {
					    DiagramDic[window+"_"+id].LineColor = Motion_Compute.ColorConversion(diagram_state[9],ref compute_is_true);
					    if(!compute_is_true)
					    {
						    Debug.LogError("Diagram状态转化错误！");
						    return;
					    }						
				    }
                    DiagramDic[window + "_" + id].FormulaStr = diagram_state[6];
				    // Thickness is read as an integer; DrawSegment treats values above 1 as half
				    // the stroke width.
				    if(diagram_state[10] != string.Empty)
				    {
					    DiagramDic[window+"_"+id].Thickness = Motion_Compute.IntConversion(diagram_state[10],ref compute_is_true);
					    if(!compute_is_true)
					    {
						    Debug.LogError("Diagram状态转化错误！");						
						    return;
					    }
				    }
				    // The target variable must already exist in the expression system and must be
				    // written with a leading '$'; anything else rejects the record.
				    if(diagram_state[11] != string.Empty)
				    {
					    if(diagram_state[11].StartsWith("$"))
					    {
						    if(ExpressionManager.IsCreatedVariable(diagram_state[11].Trim().Substring(1)))
						    {						
							    DiagramDic[window+"_"+id].SetVar = diagram_state[11].Trim().Substring(1);
						    }
						    else
						    {
							    Debug.LogError("Diagram状态转化错误！");
							    return;
						    }
					    }
					    else
					    {
						    Debug.LogError("Diagram状态转化错误！");
						    return;
					    }
					    DiagramDic[window+"_"+id].SetVarStr = diagram_state[11];
				    }	
				    //-----------------------------------------------------------------------
				    //-----------------------------------------------------------------------
				    //把一切信息存储到存储状态
				    if(DiagramState.ContainsKey(window))
				    {
					    // A clone of the configured diagram is appended on every load, so the list
					    // under one window and id keeps growing with each reload.
					    if(DiagramState[window].ContainsKey(id))
					    {	
						    DiagramState[window][id].Add(DiagramDic[window+"_"+id].Clone());
					    }
					    else
					    {
						    List<DiagramComponent> diagram_comps = new List<DiagramComponent>();
						    diagram_comps.Add(DiagramDic[window+"_"+id].Clone());
						    DiagramState[window].Add(id,diagram_comps);
					    }
				    }
				    else
				    {
					    Dictionary<string,List<DiagramComponent>> window_comps = new Dictionary<string,List<DiagramComponent>>();
					    List<DiagramComponent> diagram_comps = new List<DiagramComponent>();
					    diagram_comps.Add(DiagramDic[window+"_"+id].Clone());
					    window_comps.Add(id,diagram_comps);
					    DiagramState.Add(window,window_comps);
				    }
				
				    //------------------根据公式中的时间变量生成Texture------------------             
				    int start_x = 0;        // 图表起点x
				    int start_y = 0;        // 图表起点y
				    int end_x = 0;          // 图表终点x
				    int end_y = 0;          // 图表终点y
                    float total_time_var = 0f;  
                    //初始值的时候					
				    float init_time_var = DiagramDic[window+"_"+id].InitTime;
                    // The first point is the formula's value at the start time, so the curve
                    // begins at x = InitTime * Horizon rather than at the left edge.
                    ExpressionManager.ChangeValue(DiagramDic[window + "_" + id].VarName, init_time_var);
				    start_y = System.Convert.ToInt32(float.Parse(ExpressionManager.GetValue(DiagramDic[window+"_"+id].ExpName).ToString()) * DiagramDic[window+"_"+id].Vertical);
				    start_x = System.Convert.ToInt32(init_time_var * DiagramDic[window+"_"+id].Horizon);
				    //传入一个时间周期的值，不够的话为 总的时间／采样频率+1
				    int compute_times = (int)(DiagramDic[window+"_"+id].TotalTime/DiagramDic[window+"_"+id].Frequency + 1);
                    float compute_time_var = 0f; 
				    for(int i=1;i<=compute_times;i++)
				    {					
					    // The elapsed time is clamped to the duration, so the last sample never
					    // lands past the end of the chart.
					    total_time_var = total_time_var + DiagramDic[window+"_"+id].Frequency; 
					    if(total_time_var > DiagramDic[window+"_"+id].TotalTime)
					    {						
						    total_time_var = DiagramDic[window+"_"+id].TotalTime;
					    }
                        // The time written to the variable is the elapsed time plus InitTime, so
                        // the x positions are absolute times scaled by Horizon.
                        compute_time_var = total_time_var + DiagramDic[window + "_" + id].InitTime;
                        ExpressionManager.ChangeValue(DiagramDic[window + "_" + id].VarName, compute_time_var);
                        end_y = System.Convert.ToInt32(float.Parse(ExpressionManager.GetValue(DiagramDic[window + "_" + id].ExpName).ToString()) * DiagramDic[window + "_" + id].Vertical);
                        end_x = System.Convert.ToInt32(compute_time_var * DiagramDic[window + "_" + id].Horizon);
					    // Each segment starts where the previous one ended, giving a connected
					    // polyline.
					    DrawLine(window,id,start_x,start_y,end_x,end_y,DiagramDic[window+"_"+id].LineColor,DiagramDic[window+"_"+id].Thickness);
					    start_x = end_x;
					    start_y = end_y;
				    }				
                    // A final segment is always drawn to the exact end time; when the loop has
                    // already reached it this segment has zero length.
                    total_time_var = DiagramDic[window + "_" + id].TotalTime + DiagramDic[window + "_" + id].InitTime;   //最后点的时间
                    ExpressionManager.ChangeValue(DiagramDic[window + "_" + id].VarName, total_time_var);
                    end_y = System.Convert.ToInt32(float.Parse(ExpressionManager.GetValue(DiagramDic[window + "_" + id].ExpName).ToString()) * DiagramDic[window + "_" + id].Vertical);
                    end_x = System.Convert.ToInt32(total_time_var * DiagramDic[window + "_" + id].Horizon);
				    DrawLine(window,id,start_x,start_y,end_x,end_y,DiagramDic[window+"_"+id].LineColor,DiagramDic[window+"_"+id].Thickness);
				    //绘制完图形后执行对变量的修改
				    if(DiagramDic[window+"_"+id].SetVar != string.Empty)
				    {
                        // The time variable is left at the end time after drawing, so the value
                        // copied into SetVar is the formula's value at start time plus duration.
                        ExpressionManager.ChangeValue(DiagramDic[window + "_" + id].SetVar, ExpressionManager.GetValue(DiagramDic[window + "_" + id].ExpName));
				    }
			    }
			    else
			    {
				    continue;
			    }				
		    }		
	    }
			
	    //-------------------------------绘制直线---------------------------------	
	    public void DrawLine(string window_name,string id,int start_x,int start_y,int end_x,int end_y,Color line_color,int thickness)
	    {	
		    // Draws into the diagram's texture only when window_id is known; otherwise nothing
		    // happens.
		    if(DiagramDic.ContainsKey(window_name+"_"+id))
		    {	
			    DrawSegment(DiagramDic[window_name+"_"+id].Tex,start_x,start_y,end_x,end_y,line_color,thickness);
		    }		
	    }
			
	    //------------------------Texture区域划线-----------------------		
	    public void DrawSegment(Texture2D draw_tex,int start_x,int start_y,int end_x,int end_y,Color line_color,int thickness)
	    {
		    // The segment is classed as mostly horizontal when |dx| >= |dy| and mostly vertical
		    // otherwise, and that choice sets whether the thickness is offset along y or along x.
		    int dotNum = thickness;
		    int deltaX = end_x-start_x;
		    int deltaY = end_y-start_y;
		    bool direction = true;
		    int stepCount = 0;
		    if(Mathf.Abs(deltaX) >= Mathf.Abs(deltaY))
		    {
			    direction = true;
			    stepCount = Mathf.Abs(deltaX);
		    }
		    else
		    {
			    direction = false;
			    stepCount = Mathf.Abs(deltaY);
		    }
		
		    float heightDir = 0f;
		    if(start_x != end_x && start_y != end_y)
		    {
			    if(direction)
			    {
				    // heightDir is the offset along the minor axis that keeps the perpendicular
				    // distance equal to thickness: for dx=4, dy=3 and thickness 2, cos(atan(0.75))
				    // = 0.8 gives 2.5; for dx=3, dy=4 the sine gives the same 2.5.
				    heightDir = (float)(dotNum / System.Math.Cos(System.Math.Atan(System.Math.Abs((double)(end_y - start_y) / (double)(end_x - start_x))))); 
			    }
			    else
			    {
				    heightDir = (float)(dotNum / System.Math.Sin(System.Math.Atan(System.Math.Abs((double)(end_y - start_y) / (double)(end_x - start_x))))); 
			    }
		    }
		    else
		    {
			    // Axis-aligned segments need no slope correction, so the offset equals the
			    // thickness.
			    heightDir = thickness;
		    }
		    float DownStartX = 0f;
		    float DownStartY = 0f;
		    float DownEndX = 0f;
		    float DownEndY = 0f;
		    float UpStartX = 0f;
		    float UpStartY = 0f;
		    float UpEndX = 0f;
		    float UpEndY = 0f;
		    // Lines thicker than 1 are filled as a polygon whose two long sides lie heightDir on
		    // either side of the centre line, so the stroke is about 2 * thickness wide.
		    if(thickness > 1)
		    {
			    if(direction)
			    {
				    // For a mostly horizontal line the two sides are the segment shifted up and
				    // down; for a mostly vertical one they are shifted left and right.
				    DownStartX = start_x;
				    DownStartY = start_y+heightDir;
				    DownEndX = end_x;
				    DownEndY = end_y+heightDir;
				    UpStartX = start_x;
				    UpStartY = start_y-heightDir;
				    UpEndX = end_x;
				    UpEndY = end_y-heightDir;
			    }
			    else
			    {
				    DownStartX = start_x-heightDir;
				    DownStartY = start_y;
				    DownEndX = end_x-heightDir;
				    DownEndY = end_y;
				    UpStartX = start_x+heightDir;
				    UpStartY = start_y;
				    UpEndX = end_x+heightDir;
				    UpEndY = end_y;
			    }									
			    if(start_x != end_x && start_y!=end_y)
			    {
				    // k = -dx/dy is the slope of the perpendicular to the segment; b and b3 are
				    // the intercepts of the perpendiculars through the start and end points.
				    float k = (float)(start_x - end_x) / (float)(end_y - start_y);
				    float b = (float)start_y - k*start_x;
				    float b3 = (float)end_y - k*end_x;
				    // xZ and xY are the y-intercepts of the two offset sides, which have slope
				    // -1/k, the same slope as the segment.
				    float xZ = DownStartY + 1/k * DownStartX;
				    float xY = UpStartY + 1/k * UpStartX;
				    // Solving k*x + b = -x/k + xZ gives x = (xZ - b)/(k + 1/k), so each corner
				    // sits where an end's perpendicular meets an offset side and the ends come out
				    // square, not slanted.
				    DownStartX = (xZ - b)/(k+1/k);
				    DownStartY = k*DownStartX+b;
				    UpStartX = (xY - b)/(k+1/k);
                    UpStartY = k * UpStartX + b;
				    DownEndX = (xZ-b3)/(k+1/k);
				    DownEndY = k*DownEndX+b3;
				    UpEndX = (xY-b3)/(k+1/k);
				    UpEndY = k*UpEndX+b3;						
			    }
			    //创建多边形对象
			    PlanePolygon my_polygon = new PlanePolygon();
			    //向多边形对象里添加边
                my_polygon.AddEdge(System.Convert.ToInt32(DownStartX),System.Convert.ToInt32(DownStartY),System.Convert.ToInt32(DownEndX),System.Convert.ToInt32(DownEndY));
                // The four edges join the two side lines and the two end lines into one closed
                // quadrilateral.
                my_polygon.AddEdge(System.Convert.ToInt32(DownStartX),System.Convert.ToInt32(DownStartY),System.Convert.ToInt32(UpStartX),System.Convert.ToInt32(UpStartY));
                my_polygon.AddEdge(System.Convert.ToInt32(DownEndX),System.Convert.ToInt32(DownEndY),System.Convert.ToInt32(UpEndX),System.Convert.ToInt32(UpEndY));
                my_polygon.AddEdge(System.Convert.ToInt32(UpStartX),System.Convert.ToInt32(UpStartY),System.Convert.ToInt32(UpEndX),System.Convert.ToInt32(UpEndY));

			    //多边形最小的y值
			    int YMin = my_polygon.YMin;
			    //多边形最大的y值
			    int YMax = my_polygon.YMax;
			
			    //---------------------------------《首先我们绘制多边形里的横线》------------------------ 
			    //获得多边形中的横线
			    List<PlaneEdge> horizon_line_list = my_polygon.GetHorizontalLine();
			    //遍历多边形中所有的横线
			    for(int i = 0;i < horizon_line_list.Count;i++)
			    {
                    // Edges reported by GetHorizontalLine are painted straight along their ymin
                    // row, whichever of x0 and x1 is smaller.
                    int xi = 0;
                    if (horizon_line_list[i].x0 < horizon_line_list[i].x1)
                    {                      
                        for (int m = horizon_line_list[i].x0; m <= horizon_line_list[i].x1; m++)
                        {
                            xi = m;
                            //----------------点亮对应的点----------------
                            SetPixelColor(draw_tex, xi, horizon_line_list[i].ymin, line_color);
                        }
                    }
                    else
                    {
                        for (int m = horizon_line_list[i].x1; m <= horizon_line_list[i].x0; m++)
                        {
                            xi = m;
                            //----------------点亮对应的点----------------
                            SetPixelColor(draw_tex, xi, horizon_line_list[i].ymin, line_color);
                        }
                    }			       
			    }
			
			    //--------------------------------------------------------------
			    //定义ＡEL这个列表
			    List<PlaneEdge> AEL_list = new List<PlaneEdge>();
			    //遍历每一行
			    for(int i = YMin;i <= YMax;i++)
			    {
				    //在每一次循环中，我们获取这条光线和多边形相交的所有线段
				    List<PlaneEdge> line_list = my_polygon.GetAEL(i);
				    //将这些新找的线段信息假如到ＡEL中
				    if(line_list.Count > 0)
				    {
					    // The active edge list grows with the edges GetAEL returns for this row
					    // and keeps them until their last row is passed.
					    AEL_list.AddRange(line_list);
				    }
				    //用于存储交点的横坐标
				    List<int> x_list = new List<int>();
				    //将ＡＥＬ里面所有边依次遍历
				    for(int j = 0;j < AEL_list.Count;j++)
				    {
                        // The crossing is recorded before an edge that ends on this row is
                        // removed, so that edge still counts on its final row.
                        x_list.Add(System.Convert.ToInt32(AEL_list[j].XValue(i)));
					    if(AEL_list[j].ymax - 1 == i)
					    {
						    //删除对应的线段
						    AEL_list.RemoveAt(j);
						    // Stepping j back after RemoveAt keeps the edge that slid into slot j
						    // from being skipped.
						    j--;
					    }
				    }
				    //排序
				    x_list.Sort();
				
				    // Spans are filled between pairs of crossings, so an odd count would leave one
				    // crossing unpaired; the largest x is dropped and a warning logged.
				    if(x_list.Count % 2 != 0)
				    {
					    Debug.LogWarning("交点个数不为偶数，自动删除最后一个点，图形应该有误！");
					    x_list.RemoveAt(x_list.Count-1); 
				    }
				    for(int j = 0;j < x_list.Count;j+=2)
				    {
                        // After sorting, crossings 0-1, 2-3 and so on bound the inside of the
                        // polygon on this row, and every pixel between each pair, both ends
                        // included, is set.
                        for (int g = x_list[j]; g <= x_list[j + 1]; g++)
                        {
						    //点亮对应的点
						    SetPixelColor(draw_tex,g,i,line_color);

					    }
				    }
			    }

                //画完的两个竖边需要补充一个半圆优化照现实状况
                for (int xTemp = start_x - dotNum; xTemp <= start_x + dotNum; xTemp++)
                {
                    // A filled disc of radius thickness is drawn at both endpoints to round the
                    // ends; with thickness 3 at (10,10), (13,10) is inside since 9 <= 9, but
                    // (13,11) is not since 10 > 9.
                    for (int yTemp = start_y - dotNum; yTemp <= start_y + dotNum; yTemp++)
                    {
                        if ((xTemp - start_x) * (xTemp - start_x) + (yTemp - start_y) * (yTemp - start_y) <= dotNum * dotNum)
                        {
                            SetPixelColor(draw_tex, xTemp, yTemp, line_color);
                        }
                    }
                }
                for (int xTemp = end_x - dotNum; xTemp <= end_x + dotNum; xTemp++)
                {
                    for (int yTemp = end_y - dotNum; yTemp <= end_y + dotNum; yTemp++)
                    {
                        if ((xTemp - end_x) * (xTemp - end_x) + (yTemp - end_y) * (yTemp - end_y) <= dotNum * dotNum)
                        {
                            SetPixelColor(draw_tex, xTemp, yTemp, line_color);
                        }
                    }
                }
		    }
		    else
		    {
			    // Lines of thickness 1 or less are stepped one pixel at a time along the major
			    // axis, stepCount steps in all.
			    float preX, preY;
			    // Per-step increments; along the major axis one of them is always ±1.
			    preX = (float) deltaX/ (float)stepCount;
			    preY = (float) deltaY/ (float)stepCount;
			    // Both endpoints are plotted first, so when start equals end stepCount is 0, the loop
			    // never runs, and a single pixel is drawn.
			    SetPixelColor(draw_tex,start_x,start_y,line_color);
			    SetPixelColor(draw_tex,end_x,end_y,line_color);
			    float tempx = start_x, tempy = start_y;
			    int tx = 0, ty = 0;
			    for(int i = 1;i<=stepCount;i++)
			    {
				    tempx += preX;tempy +=preY;tx = (int)tempx;ty = (int)tempy;
				    if(direction)
				    {
					    // The extra pixel's row comes from comparing the truncated and rounded y:
					    // 2.7 truncates to 2 and rounds to 3, plotting row 2, while 2.2 gives 2
					    // and 2, plotting row 3.
					    if(ty<System.Convert.ToInt32(tempy))
                        {
                            SetPixelColor(draw_tex, System.Convert.ToInt32(tempx), ty, line_color); 
                        }
					    else
                        {
                            SetPixelColor(draw_tex, System.Convert.ToInt32(tempx), ty + 1, line_color); 
                        }
					    // Thickness is only tested against zero after this point, so overwriting
					    // it with round(heightDir)*2 does not change which branch later steps
					    // take.
					    if(thickness!=0)
					    {
						    thickness = System.Convert.ToInt32(heightDir)*2;
						    if (ty < System.Convert.ToInt32(tempy))
						    {
							    // Widening pixels alternate sides of the row: j = 0, 1, 2, 3 plots
							    // ty, ty-1, ty+1, ty-2, for heightDir + 1 pixels in all.
							    for (int j = 0; j <= heightDir; j++)
							    {
								    if (j % 2 == 0)
                                    {
                                        SetPixelColor(draw_tex, System.Convert.ToInt32(tempx), ty + (j / 2), line_color);
                                    }
								    else
                                    {
                                        SetPixelColor(draw_tex, System.Convert.ToInt32(tempx), ty - 1 - (j / 2), line_color);
                                    }
							    }
						    }
						    else
						    {
							    for (int j = 0; j <= heightDir; j++)
							    {
								    if (j % 2 == 0)
                                    { 
                                        SetPixelColor(draw_tex, System.Convert.ToInt32(tempx), ty - (j / 2) - 1, line_color);  
                                    }
								    else
                                    {
                                        SetPixelColor(draw_tex, System.Convert.ToInt32(tempx), ty + (j / 2), line_color);
                                    }														
							    }					
						    }
					    }
				    }
				    else
				    {
					    if(tx<System.Convert.ToInt32(tempx))
                        { 
                            SetPixelColor(draw_tex, tx, System.Convert.ToInt32(tempy), line_color); 
                        }
					    else
                        {
                            SetPixelColor(draw_tex, tx + 1, System.Convert.ToInt32(tempy), line_color);
                        }
					    if(thickness != 0)
					    {
						    thickness = System.Convert.ToInt32(heightDir)*2;
						    if(tx<System.Convert.ToInt32(tempx))
						    {
							    for (int j = 0; j <= heightDir; j++)
							    {
								    if (j % 2 == 0)
                                    { 
                                        SetPixelColor(draw_tex, tx + (j / 2), System.Convert.ToInt32(tempy), line_color); 
                                    }
								    else
                                    {
                                        SetPixelColor(draw_tex, tx - 1 - (j / 2), System.Convert.ToInt32(tempy), line_color);
                                    }
							    }
						    }
						    else
						    {				
							    for (int j = 0; j <= heightDir; j++)
							    {
								    if (j % 2 == 0)
                                    {
                                        SetPixelColor(draw_tex, tx - (j / 2) - 1, System.Convert.ToInt32(tempy), line_color); 
                                    }
								    else
                                    {
                                        SetPixelColor(draw_tex, tx + (j / 2), System.Convert.ToInt32(tempy), line_color);
                                    }							
							    }
						    }
					    }
				    }
				    // The rounded position of each step is also plotted, so the centre of the line
				    // is always covered.
				    SetPixelColor(draw_tex, System.Convert.ToInt32(tempx), System.Convert.ToInt32(tempy), line_color);
			    }					
		    }
		    //-------------------------------------------------
		    draw_tex.Apply();	//将线条改变应用到texture里面
	    }

        //--------------------------------------------------
        private void SetPixelColor(Texture2D draw_tex,int x, int y,Color line_color)
        {
            // Coordinates are checked against 0..width-1 and 0..height-1 before SetPixel, so parts of
            // a line that run off the chart are clipped instead of wrapped.
            if (x >= 0 && x < draw_tex.width && y >= 0 && y < draw_tex.height)
            {
                draw_tex.SetPixel(x, y, line_color);
            }
        }
			
	    //-------------------图表的区域按照多边形的算法画满--------------------		
	    public void DrawPolygon(Texture2D draw_tex,List<int> point_list1,List<int> point_list2,Color area_color)
	    {			
		    // point_list1 holds the x values and point_list2 the y values, paired by index; fewer
		    // than three points or unequal lengths log an error and draw nothing.
		    if(point_list1.Count != point_list2.Count || point_list1.Count<3)
		    {	
		        Debug.LogError("多边形点集合错误，个数不对！");
		        return;
		    }
		    //创建多边形对象
		    PlanePolygon my_polygon = new PlanePolygon();
		    //向多边形对象里添加边
		    for(int i = 0;i < point_list1.Count - 1;i++)
		    {
			    // Consecutive points become edges, so the points must be given in order around the
			    // outline.
			    my_polygon.AddEdge(point_list1[i],point_list2[i],point_list1[i+1],point_list2[i+1]);
		    }
		    // The closing edge from the last point back to the first makes the outline a closed
		    // polygon, which the scanline fill needs to find crossings in pairs.
		    my_polygon.AddEdge(point_list1[point_list1.Count-1],point_list2[point_list1.Count-1],point_list1[0],point_list2[0]);
		
		    //多边形最小的y值
		    int YMin = my_polygon.YMin;
		    //多边形最大的y值
		    int YMax = my_polygon.YMax;
		
		    //---------------------------------《首先我们绘制多边形里的横线》------------------------ 
		    //获得多边形中的横线
		    List<PlaneEdge> horizon_line_list = my_polygon.GetHorizontalLine();
		    //遍历多边形中所有的横线
		    for(int i = 0;i < horizon_line_list.Count;i++)
		    {
			    // Horizontal edges are painted directly on their row, spanning from the smaller to
			    // the larger of x0 and x1.
			    if(horizon_line_list[i].x0 < horizon_line_list[i].x1)
			    {
				    for(int j = horizon_line_list[i].x0;j <= horizon_line_list[i].x1;j++)
				    {
					    //----------------点亮对应的点----------------
					    SetPixelColor(draw_tex,j,horizon_line_list[i].ymin,area_color);
				    }
			    }
			    else
			    {
				    for(int j = horizon_line_list[i].x1;j <= horizon_line_list[i].x0;j++)
				    {
					    //----------------点亮对应的点----------------
					    SetPixelColor(draw_tex,j,horizon_line_list[i].ymin,area_color);
				    }
			    }			       
		    }
		
		    //--------------------------------------------------------------
		    //定义ＡEL这个列表
		    List<PlaneEdge> AEL_list = new List<PlaneEdge>();
		    //遍历每一行
		    for(int i = YMin;i <= YMax;i++)
		    {
			    //在每一次循环中，我们获取这条光线和多边形相交的所有线段
			    List<PlaneEdge> line_list = my_polygon.GetAEL(i);
			    //将这些新找的线段信息假如到ＡEL中
			    if(line_list.Count > 0)
			    {
				    // Edges found for this row join the active list and stay there until the row
				    // before their ymax.
				    AEL_list.AddRange(line_list);
			    }
			    //用于存储交点的横坐标
			    List<int> x_list = new List<int>();
			    //将ＡＥＬ里面所有边依次遍历
			    for(int j = 0;j < AEL_list.Count;j++)
			    {
				    x_list.Add(System.Convert.ToInt32(AEL_list[j].XValue(i)));
				    // As in DrawSegment, each edge adds its crossing for the row before it is
				    // dropped, and stepping j back keeps the next edge from being skipped.
				    if(AEL_list[j].ymax - 1 == i)
				    {
					    //删除对应的线段
					    AEL_list.RemoveAt(j);
					    j--;
				    }
			    }
			    //排序
			    x_list.Sort();
			
			    // An unpaired crossing would break the pairing of spans, so the largest one is
			    // removed with a warning.
			    if(x_list.Count % 2 != 0)
			    {
				    Debug.LogWarning("交点个数不为偶数，自动删除最后一个点，图形应该有误！");
				    x_list.RemoveAt(x_list.Count-1);
			    }
			    for(int j = 0;j < x_list.Count;j+=2)
			    {
				    // Each sorted pair of crossings bounds one interior span, filled with both
				    // ends included.
				    for(int g = x_list[j];g <= x_list[j+1];g++)
				    {
					    //点亮对应的点
					    SetPixelColor(draw_tex,g,i,area_color);						
				    }
			    }
		    }
		    draw_tex.Apply();	//将线条改变应用到texture里面
	    }
    }   
}
