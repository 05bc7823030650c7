/*
 * Builds one Motion_Arrow from a sheet row and appends it to the motion list. Column 1 gives the
 * program id, 3 the object name, 4 the picture name, 5 the angle, 6 the scale and 7 the duration.
 * Picture textures are loaded from Resources on first use and cached, together with their pixel
 * size, in ArrowMark's static dictionaries. Any parse failure returns false before the motion is
 * added; error messages appear only in the editor.
 */
using UnityEngine;
using System.Collections;
using Blueprint.Data;
using System.Collections.Generic;
using System.IO;

namespace Motion.MotionPlatform
{
    public class Motion_Program_Arrow : IMotionFunctionInfo
    {
        public Motion_Program_Arrow()
        { }

        /// <summary>
        /// 运动逻辑结点类结构的信息赋入
        /// </summary>
        /// <param name="data_row">逻辑结点的数据表行</param>
        /// <param name="row_id">逻辑结点对应的Id串</param>
        /// <param name="group_table">逻辑结点的组Excel表</param>
        /// <param name="motion_list">物体运动队列</param>
        /// <param name="complex_motion_list">复合运动队列</param>
        /// <returns>逻辑结点是否循环执行， True为执行，False为不执行</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_Arrow arrowMotion = new Motion_Arrow();

            bool isRight = true;
            arrowMotion.programID = data_row[1].ToString();
            string objName = data_row[3].ToString();
            try
            {
                GameObject objCenter = GameObject.Find(objName);
                if (objCenter == null)
                {
                    throw new System.ArgumentException(objName);
                }
                arrowMotion.obj = objCenter;
            }
            catch
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，箭头标记的物体名填写错误！");
                }
                return false;
            }


            string picNameString = data_row[4].ToString();
            // A blank picture cell falls back to the "arrow" texture key.
            if (picNameString == string.Empty)
            {
                picNameString = "arrow";
            }
            // Already cached textures are reused, so each picture is loaded only once per run.
            if (ArrowMark.arrowTextures.ContainsKey(picNameString))
            {
                arrowMotion.picName = picNameString;
            }
            else
            {
                if (Motion_Data.isEditor)
                {
                    // The disk path includes the Resources folder and ".png", while Resources.Load
                    // takes the path below Resources without extension; for example "red" checks
                    // ".../Resources/_Sketch/Texture/Arrows/red.png" and loads
                    // "_Sketch/Texture/Arrows/red".
                    if (File.Exists(Application.dataPath + "/Resources/_Sketch/Texture/Arrows/" + picNameString + ".png"))
                    {
                        Texture2D newTexture2D = (Texture2D)Resources.Load("_Sketch/Texture/Arrows/" + picNameString);
                        ArrowMark.arrowTextures.Add(picNameString, newTexture2D);
                        // Size is stored under the same key as the texture so ArrowMark can look
                        // both up together.
                        ArrowMark.arrowTexturesSize.Add(picNameString, new Vector2(newTexture2D.width, newTexture2D.height));
                        arrowMotion.picName = picNameString;
                    }
                    else
                    {
                        Debug.LogError(data_row.Pos(4) + "，箭头标记的图片名填写错误！");
                        return false;
                    }
                }
                else
                {
                    // Outside the editor the texture is loaded without the file check.
                    Texture2D newTexture2D = (Texture2D)Resources.Load("_Sketch/Texture/Arrows/" + picNameString);
                    if (newTexture2D == null)
                    {
                        return false;
                    }
                    ArrowMark.arrowTextures.Add(picNameString, newTexture2D);
                    ArrowMark.arrowTexturesSize.Add(picNameString, new Vector2(newTexture2D.width, newTexture2D.height));
                    arrowMotion.picName = picNameString;
                }
            }


            // One isRight flag is shared by the angle, scale and duration parses and is checked
            // after each.
            arrowMotion.angle = Motion_Compute.FloatConversion(data_row[5].ToString(), ref isRight);
            if (!isRight)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(5) + "，箭头标记的角度填写错误！");
                }
                return false;
            }
            arrowMotion.scale = Motion_Compute.FloatConversion(data_row[6].ToString(), ref isRight);
            if (!isRight)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(6) + "，箭头标记的箭头大小填写错误！");
                }
                return false;
            }
            // A written duration is in standard seconds and is divided by SpeedRate. For example,
            // 3 at rate 1.5 gives EndTime 2. The mark is removed when the motion ends.
            if (data_row[7].ToString() != string.Empty)
            {
                arrowMotion.generalMotion_Disappear = false;
                arrowMotion.StandardTime = Motion_Compute.FloatConversion(data_row[7].ToString(), ref isRight);
                arrowMotion.EndTime = arrowMotion.StandardTime / arrowMotion.SpeedRate;
                if (!isRight)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(7) + "，箭头标记的持续时间填写错误！");
                    }
                    return false;
                }
            }
            else
            {
                // A blank duration gives a fixed 0.05 s, not scaled by speed, and leaves the mark
                // on screen afterwards.
                arrowMotion.generalMotion_Disappear = true;
                arrowMotion.StandardTime = 0.05f;
                arrowMotion.EndTime = arrowMotion.StandardTime;
            }

            // Only rows that pass every check reach the list; the method then returns true.
            motion_list.Add(arrowMotion);
            return true;
        }

    }
}
