// 材质球颜色渐变
using Blueprint.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Motion.MotionPlatform
{
    public class Motion_Program_MatChangeColor : IMotionFunctionInfo
    {
        public Motion_Program_MatChangeColor()
        {
        }
        /// <summary>
        /// Builds one Motion_MatChangeColor from a sheet row and adds it to motion_list. It returns
        /// false and logs the bad cell when the object or a colour is invalid. Columns: 3 object
        /// name, 4 start colour, 5 optional '|'-separated middle colours, 6 end colour, 7 duration.
        /// EndTime is the duration divided by the shared speed, so 6 seconds at speed 2 gives 3.
        /// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_MatChangeColor current_motion = new Motion_MatChangeColor();
            
            Hashtable hashTmp = new Hashtable();

            // StringToColor only ever sets this flag to false, so it must start as true.
            bool shouldContinue = true;

            string tmpOBJStr = data_row[3].ToString();

            current_motion.currentOBJ = GameObject.Find(tmpOBJStr);
            if (current_motion.currentOBJ == null)
            {
                Debug.LogError("材质球颜色渐变，材质球物体名填写错误：" + tmpOBJStr);
                return false;
            }
            hashTmp.Add("OBJ",tmpOBJStr);

            current_motion._startColor = StringToColor(data_row[4].ToString(), ref shouldContinue);
            if (!shouldContinue)
            {
                Debug.LogError("材质球颜色渐变，起始颜色填写错误：" + data_row[4].ToString());
                return false;
            }
            // middleColor ends up as start, middles, end; an empty column 5 leaves just start and
            // end.
            current_motion.middleColor.Add(current_motion._startColor);
            hashTmp.Add("StartColor", data_row[4].ToString());

            if (data_row[5].ToString() != string.Empty)
            {
                string[] tmpColors = data_row[5].ToString().Split('|');
                for (int i = 0; i < tmpColors.Length; i++)
                {
                    Color tmpColor = StringToColor(tmpColors[i].ToString(), ref shouldContinue);
                    if (!shouldContinue)
                    {
                        Debug.LogError("材质球颜色渐变，中间颜色填写错误：" + data_row[5].ToString());
                        return false;
                    }
                    current_motion.middleColor.Add(tmpColor);
                }
            }


            current_motion._endColor = StringToColor(data_row[6].ToString(), ref shouldContinue);
            if (!shouldContinue)
            {
                Debug.LogError("材质球颜色渐变，终止颜色填写错误：" + data_row[6].ToString());
                return false;
            }
            current_motion.middleColor.Add(current_motion._endColor);
            hashTmp.Add("EndColor", data_row[6].ToString());

			// 初始化animationTime
			current_motion.StandardTime = float.Parse(data_row [7].ToString ());
			// 初始化结束时间
			current_motion.EndTime = current_motion.StandardTime/current_motion.SpeedRate;

            // 将该运动添加到List中
            motion_list.Add(current_motion);

            Debug.Log(Motion.StateControl.State_MatChangeColor._mtasShaderDic.ContainsKey(current_motion.currentOBJ.name) + "," + (current_motion.currentOBJ.GetComponent<Renderer>().material.color.a == 1) + "," + current_motion.currentOBJ.GetComponent<Renderer>().material.color.a);
            // The first time an object appears, its shader for each material slot is recorded so
            // Motion_MatChangeColor can put them back by slot. Later rows for the same object keep
            // this first record.
            if (!Motion.StateControl.State_MatChangeColor._mtasShaderDic.ContainsKey(current_motion.currentOBJ.name))
            {

                List<Shader> tmpShaderList = new List<Shader>();
                for (int i = 0; i < current_motion.currentOBJ.GetComponent<Renderer>().materials.Length; i++)
                {
                    tmpShaderList.Add(current_motion.currentOBJ.GetComponent<Renderer>().materials[i].shader);
                    Debug.Log(current_motion.currentOBJ.name + "," + i + "," + current_motion.currentOBJ.GetComponent<Renderer>().materials[i].shader);
                }
                Motion.StateControl.State_MatChangeColor._mtasShaderDic.Add(current_motion.currentOBJ.name, tmpShaderList);
            }
            //创建编辑器模块状态
            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                string dataname = current_motion.currentOBJ.name;
                MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName,MotionPlatformData.mainRowNumber+2,"State_MatChangeColor",dataname,hashTmp);
            }

            return true;
        }

        /// <summary>
        /// Parses "r,g,b" or "r,g,b,a" on a 0–255 scale; for example, "255,128,0" gives (1, 0.502,
        /// 0, 1), and an alpha of 253 gives 0.992, which Move treats as opaque. Any other number of
        /// parts sets isRight to false and returns opaque black. A non-numeric part makes
        /// float.Parse throw.
        /// </summary>
        private Color StringToColor(string colorString,ref bool isRight)
        {
            Color tmpColor = new Color(0, 0, 0, 1);
            string[] tmpColorString = colorString.Split(',');
            if (tmpColorString.Length == 3)
            {
                tmpColor = new Color((float.Parse(tmpColorString[0])) / 255, (float.Parse(tmpColorString[1])) / 255, (float.Parse(tmpColorString[2])) / 255, 1);
            }else if (tmpColorString.Length == 4)
            {
                tmpColor = new Color((float.Parse(tmpColorString[0])) / 255, (float.Parse(tmpColorString[1])) / 255, (float.Parse(tmpColorString[2])) / 255, (float.Parse(tmpColorString[3]))/255);
            }
            else
            {
                isRight = false;
                return tmpColor;
            }
            return tmpColor;
        }
	} // Class end
} // Namespace end
