/*
 * Parses a row that shows a panel window. Column 3 is a panel state name such as Window_State,
 * which is loaded from the task's _Panel/Panel.xls. Column 4 chooses between closing the window
 * with the General step and a timed display set by columns 5 and 6. Every Button in the window
 * gets an ID registered in BtnFunction.BtnDic and written to FunctionManager.xls, which is created
 * with BUTTON and FUNCTION sheets if absent. The PanelMotion is queued and, in editor CreateState mode,
 * its settings and the panel's state content are recorded through MotionPlatformData.stateControlManager.
 */
using System.Collections.Generic;
using Blueprint.Data;
using System;
using System.Collections;
using System.IO;

namespace Motion.MotionPlatform
{
    public class Motion_Panel_Only : IMotionFunctionInfo
    {
        public Motion_Panel_Only()
        {
        }
        
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            PanelMotion motion_Panel = new PanelMotion();
            bool present = true;
            Hashtable valueList = new Hashtable();

            string panelState = data_row[3].ToString();
            
            if (panelState == string.Empty)
            {
                if (Motion_Data.isEditor)
                {
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，面板名称错误！");
                }
                return false;
            }
            string errInfo = string.Empty;
            // The load must succeed before the window name is used as a key into PanelWindowDic
            // below. Column 1 of the row goes to the loader as well.
            if (!PanelManager.PanelData.Load(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/_Panel/Panel.xls", panelState, ref errInfo, data_row[1].ToString()))
            {
                if (Motion_Data.isEditor)
                {
                    UnityEngine.Debug.LogError(data_row.Pos(3) + errInfo);
                }
                return false;
            }
            // For Help_Open, WindowName is Help and the editor state is Open. A name with no
            // underscore, or with more than two parts, leaves the editor state empty.
            string[] states = panelState.Split('_');
            motion_Panel.WindowName = states[0];

            NewExcelOperator excelOp = new NewExcelOperator();
            string btnFunPath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/FunctionManager.xls";
            if (!System.IO.File.Exists(btnFunPath))//不存在功能管理excel
            {
                // Both sheets start with header rows only, and button rows are appended below
                // them.
                excelOp.ExcelWriter(btnFunPath, "BUTTON", new List<string> { "ID", "Function_Description", "Module" }, new List<List<string>>(), false);
                excelOp.ExcelWriter(btnFunPath, "FUNCTION", new List<string> { "ID", "Function_Description", "Module" }, new List<List<string>>(), false);
            }

            //置Button ID
            for (int j = 0; j < PanelManager.PanelData.PanelWindowDic[states[0]].ComponentIndex.Count; j++)
            {
                // IDs are the window name and component key joined by an underscore and
                // upper-cased, so Help and Close give HELP_CLOSE. The BtnDic check writes each ID
                // to both sheets once, even when several rows show the same window.
                if (PanelManager.PanelData.PanelWindowDic[states[0]].ComponentDic[PanelManager.PanelData.PanelWindowDic[states[0]].ComponentIndex[j]].ComponentType == GUIType.Button)
                {
                    string btnID = (states[0] + "_" + PanelManager.PanelData.PanelWindowDic[states[0]].ComponentIndex[j]).ToUpper();

                    //BtnFunction中存放此按钮ID
                    if (!BtnFunction.BtnDic.ContainsKey(btnID))
                    {
                        BtnFunction.BtnDic.Add(btnID, true);
                        excelOp.AddData(btnFunPath, "BUTTON", new string[] { btnID, btnID, btnID });
                        excelOp.AddData(btnFunPath, "FUNCTION", new string[] { btnID, btnID, btnID });
                    }
                }
            }

            // A General panel gets no display time. EndTime stays 0, the early return below skips
            // columns 5 and 6, and PostProcess never closes this window.
            if (data_row[4].ToString().Trim().ToUpper() == "TRUE")
            {
                motion_Panel.DisappearAfterGeneral = true;
                PanelManager.AddFollowGeneral(states[0]);
                valueList.Add("General", "TRUE");
            }
            else
            {
                motion_Panel.DisappearAfterGeneral = false;
                valueList.Add("General", string.Empty);
            }
            
            if(Motion_Data.isEditor&&(MotionPlatformData.currentMotion == MotionPlatformState.CreateState))
            {
                string state = string.Empty;
                if (states.Length == 2)
                {
                    state = states[1];
                }
                // Panel content keys are added after General and before Time and Disappear.
                // Hashtable.Add throws if any content key repeats one of those names.
                Dictionary<string, string> panelStateValue = PanelManager.PanelData.GetStateString(states[0], state);//获取Panel中某窗体下某状态的所有内容
                foreach (string key in panelStateValue.Keys)
                {
                    valueList.Add(key, panelStateValue[key]);
                }
            }
            

            if (motion_Panel.DisappearAfterGeneral)
            {
                valueList.Add("Time", string.Empty);
                valueList.Add("Disappear", string.Empty);
                if (Motion_Data.isEditor && (MotionPlatformData.currentMotion == MotionPlatformState.CreateState))
                {
                    MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Panel", states[0], valueList);
                }
                motion_list.Add(motion_Panel);
                return true;
            }


            // Column 5 is the display time at rate 1. For example, 6 at SpeedRate 2 gives EndTime
            // 3.
            float temp_time = Motion_Compute.FloatConversion(data_row[5].ToString(), ref present);
            if (!present)
            {
                if (Motion_Data.isEditor)
                {
                    UnityEngine.Debug.LogError(data_row.Pos(5) + "，面板显示时间出错！");
                }
                return false;
            }
            motion_Panel.StandardTime = temp_time;
            motion_Panel.EndTime = motion_Panel.StandardTime / (motion_Panel.SpeedRate);
            valueList.Add("Time", temp_time.ToString());
            
            // Only TRUE, trimmed and in any case, makes PostProcess close the window once the time
            // is up.
            if (data_row[6].ToString().Trim().ToUpper() == "TRUE")
            {
                motion_Panel.DisappearAtLast = true;
                valueList.Add("Disappear", "TRUE");
            }
            else
            {
                motion_Panel.DisappearAtLast = false;
                valueList.Add("Disappear", string.Empty);
            }

            if (Motion_Data.isEditor && (MotionPlatformData.currentMotion == MotionPlatformState.CreateState))
            {
                MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Panel", states[0], valueList);
            }
            motion_list.Add(motion_Panel);
            return true;

        }

    }
}
