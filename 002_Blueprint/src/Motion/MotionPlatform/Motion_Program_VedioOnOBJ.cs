/*
 * Parses one table row into a Motion_VedioOnOBJ and appends it to the step's motion list. Columns
 * 3 to 6 give the target object, the video name, whether to play and whether to loop, and columns
 * 7 and 8 can add a fade time and a fade volume. Any bad cell stops parsing with a return of
 * false, and the cell position is logged only in the editor. While the editor is capturing, the
 * video name and the play and loop flags are also passed by reflection to ReflectionManager so the
 * row's state can be recorded.
 */
using Blueprint.Data;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class Motion_Program_VedioOnOBJ : IMotionFunctionInfo
    {
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table,
            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_VedioOnOBJ _motionVedioOnOBJ = new Motion_VedioOnOBJ();
            Hashtable pos = new Hashtable();
            bool Result = true;


            //物体上播放视频的物体名
            string vedioOnOBJName = data_row[3].ToString();
            try
            {
                GameObject vedioOnOBJ = GameObject.Find(vedioOnOBJName);
                _motionVedioOnOBJ._vedioOBJ = vedioOnOBJ;
            }
            catch
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，物体上播放视频的物体名填写错误！");
                }
                return false;
            }
            // GameObject.Find returns null when no object has that name, so this check is what
            // catches a wrong name.
            if (_motionVedioOnOBJ._vedioOBJ == null)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，物体上播放视频的物体名填写错误！");
                }
                return false;
            }

            //物体上播放视频的视频名
            string vedioName = data_row[4].ToString();
            // Clips are loaded once from Resources/_Sketch/Vedio and cached by name in the shared
            // VedioOnOBJ._vedioDic, so later rows that name the same video skip the load.
            if (!VedioOnOBJ._vedioDic.ContainsKey(vedioName))
            {
                MovieTexture vedio = (MovieTexture)Resources.Load("_Sketch/" + "Vedio/" + vedioName);
                if (vedio == null)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(4) + "，物体上播放视频的视频名填写错误，请在Resources/_Sketch/Vedio文件夹下面确认！");
                    }
                    return false;
                }
                else
                {
                    VedioOnOBJ._vedioDic.Add(vedioName, vedio);
                }
            }
            _motionVedioOnOBJ._vedioName = vedioName;

            //是否播放
            _motionVedioOnOBJ._isPlay = Motion_Compute.BoolConversion(data_row[5].ToString(), ref Result);
            // The conversion reports success through the ref Result.
            if (!Result)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(5) + "，物体上播放视频的是否播放填写错误！");
                }
                return false;
            }

            //是否循环
            _motionVedioOnOBJ._isLoop = Motion_Compute.BoolConversion(data_row[6].ToString(), ref Result);
            if (!Result)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(6) + "，物体上播放视频的是否循环填写错误！");
                }
                return false;
            }

            //渐变时间
            _motionVedioOnOBJ._fadeTime = 0;

            //渐变音量
            _motionVedioOnOBJ._fadeVolume = 1;
            // Column 8 is read only when column 7 has a value, so a fade time must have a volume
            // beside it.
            if (data_row.Count > 7 && data_row[7].ToString() != string.Empty)
            {
                _motionVedioOnOBJ._fadeTime = Motion_Compute.FloatConversion(data_row[7].ToString(), ref Result);
                if (!Result)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(7) + "，物体上播放视频的渐变时间参数填写错误！");
                    }
                    return false;
                }
                if (data_row.Count > 8)
                {
                    _motionVedioOnOBJ._fadeVolume = Motion_Compute.FloatConversion(data_row[8].ToString(), ref Result);
                }
                else
                {
                    Result = false;
                }
                if (!Result)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(8) + "，物体上播放视频的渐变声音参数填写错误！");
                    }
                    return false;
                }
            }

            //添加动作
            motion_list.Add(_motionVedioOnOBJ);

            // These are the keys that State_VedioOnOBJ reads back when it restores a step.
            pos.Add("VedioName", _motionVedioOnOBJ._vedioName);
            pos.Add("IsPlay", _motionVedioOnOBJ._isPlay);
            pos.Add("IsLoop", _motionVedioOnOBJ._isLoop);

            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                //obj: 反射对象，args:方法参数
                //向状态控制脚本传递物体名以及给物体添加的状态信息
                System.Type myManager = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                // The ReflectionManager instance is looked up once and kept in MotionPlatformData
                // for later rows.
                if (!MotionPlatformData.st_ReflectionManager && myManager != null)
                {
                    MotionPlatformData.st_ReflectionManager = UnityEngine.Object.FindObjectOfType(myManager) as MonoBehaviour;
                }
                if (MotionPlatformData.st_ReflectionManager && myManager != null)
                {
                    var method = myManager.GetMethod("ReflectionAddState");
                    var flags = BindingFlags.Public | BindingFlags.Instance;
                    // The arguments are the workbook name, the main row number plus 2, the state
                    // class name as text, the target object's name and the parameter table.
                    // State_VedioOnOBJ finds its object by that name.
                    object[] args = { MotionPlatformData.excelName, (MotionPlatformData.mainRowNumber + 2), "State_VedioOnOBJ", _motionVedioOnOBJ._vedioOBJ.name, pos };
                    method.Invoke(MotionPlatformData.st_ReflectionManager, flags, null, args, null);
                }
            }

            return true;
        }

    }





}
