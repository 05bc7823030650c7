/*
 * Parses a picture row into a PictureMotion. Column 2 names the picture, column 3 sets its scale,
 * and column 4 chooses between a picture that stays after its step and one shown for a set time.
 * For the timed kind, column 5 gives the seconds and column 6 says whether it disappears. The
 * picture is checked, scaled and registered through ReflectionManager by reflection, and in
 * CreateState editor mode its initial shown state is recorded. Each successful row adds one
 * motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Blueprint.Data;

namespace  Motion.MotionPlatform
{
    // 运动解析类, 图片运动
    public class Motion_Picture_Only : IMotionFunctionInfo
    {
        /// <summary>
        /// 解析类
        /// </summary>
        /// <param name="data_row"></param>
        /// <param name="row_id"></param>
        /// <param name="group_table"></param>
        /// <param name="motion_list"></param>
        /// <param name="complex_motion_list"></param>
        /// <returns></returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            PictureMotion currentPictureMotion = new PictureMotion();
            bool is_right = true;

            // Holds the "Show" entry that is passed to ReflectionAddState as this picture's
            // recorded state.
            Hashtable temp_state_hashtable = new Hashtable();

            string pictureName = data_row[2].ToString();
            string str_multive = data_row[3].ToString();
            // The scale defaults to 1 when column 3 is empty.
            float multive = 1;
            if (str_multive != "")
            {
                multive = Motion_Compute.FloatConversion(str_multive, ref is_right);
                if (!is_right)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(3) + "，图片缩放比例格式填写错误！");
                    return false;
                }
            }
            //创建ReflectionManagerType来调用反射管理里的方法
            System.Type ReflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
            //防止查找失败
            if (!MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
            {
                // Finding the ReflectionManager instance once caches it for every later picture
                // and PIP step that uses the same static field.
                MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(ReflectionManagerType);
            }


            //调用ReflectionManagerType类中的ReflectionPicCheck方法
            if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
            {
                MethodInfo tempMethodInfo = ReflectionManagerType.GetMethod("ReflectionPicCheck");
                BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                object[] tempObjectArray = new object[2]
                {pictureName,multive};

                // The check only runs when the manager was found. Without it, an unknown picture
                // name is accepted here.
                is_right = (bool)tempMethodInfo.Invoke(MotionPlatformData.st_ReflectionManager, tempBindFlags, null, tempObjectArray, null);
                if (is_right == false)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(2) + "，图片文件夹中无名字为" + pictureName + "的图片！");
                    return false;
                }
            }


            currentPictureMotion.PictureName = pictureName;


            //调用ReflectionManagerType类中的ReflectionPicSetRate方法设定比例
            if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
            {
                MethodInfo tempMethodInfo = ReflectionManagerType.GetMethod("ReflectionPicSetRate");

                BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                object[] tempObjectArray = new object[2]
                {pictureName,multive};

                tempMethodInfo.Invoke(MotionPlatformData.st_ReflectionManager, tempBindFlags, null, tempObjectArray, null);

            }


            // Only "true", in any case, selects the Motion display; empty or any other text falls
            // to the timed branch.
            string value_temp = data_row[4].ToString().ToLower();
            if (value_temp == "true")
            {
                currentPictureMotion.Display = PictureDisplay.Motion;
                currentPictureMotion.NeedDispear = true;//方便图片运动时停留在图片结果位置，后续通过乱序可以使图片消失；
                //调用ReflectionManagerType类中的ReflectionPicAfterMotionAdd方法获得图片失活信息
                if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                {
                    MethodInfo tempMethodInfo = ReflectionManagerType.GetMethod("ReflectionPicAfterMotionAdd");
                
                    BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                    object[] tempObjectArray = new object[1]
                    {pictureName};

                    tempMethodInfo.Invoke(MotionPlatformData.st_ReflectionManager, tempBindFlags, null, tempObjectArray, null);
                    
                }

                // A picture that stays after its step is recorded as not shown.
                temp_state_hashtable.Add("Show", false);

                // The state is only recorded in the editor's CreateState mode. The row number passed
                // is mainRowNumber + 2, used as it stands.
                if (Motion_Data.isEditor)
                    if (MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                        //调用ReflectionManagerType类中的ReflectionAddState方法更新初始化字典
                        if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                        {
                            MethodInfo tempMethodInfo = ReflectionManagerType.GetMethod("ReflectionAddState");

                            BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                            object[] tempObjectArray = new object[5]
                            {MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2,"State_Picture", pictureName,temp_state_hashtable };

                            tempMethodInfo.Invoke(MotionPlatformData.st_ReflectionManager, tempBindFlags, null, tempObjectArray, null);

                        }

                // StandardTime and EndTime keep their default of 0 in this branch, so TimesUp ends
                // the step on its first check.
                motion_list.Add(currentPictureMotion);
                return true;
            }
            else
            {
                currentPictureMotion.Display = PictureDisplay.Time;
                string str_time_temp = data_row[5].ToString();
 
                if (str_time_temp == "")
                {
                    // With EndTime 0, PostProcess runs at once, so a picture that disappears is
                    // hidden again straight away.
                    currentPictureMotion.StandardTime = 0;//方便图片运动时计时为0，从而无法通过乱序时间计时而消失，需要手动控制其消失
                    currentPictureMotion.EndTime = 0;
                }
                else
                {
                    currentPictureMotion.StandardTime = Motion_Compute.FloatConversion(str_time_temp, ref is_right);
                    if (!is_right)
                    {
                        if (Motion_Data.isEditor)
                            Debug.LogError(data_row.Pos(5) + "，时间格式填写错误！");
                        return false;
                    }
                    // For example, 6 s at a shared rate of 2 gives an EndTime of 3.
                    currentPictureMotion.EndTime = currentPictureMotion.StandardTime / currentPictureMotion.SpeedRate;
                }


                value_temp = data_row[6].ToString().ToLower();
                // Only "false" keeps the picture on screen; empty or any other text makes it
                // disappear when its time ends.
                if (value_temp == "false")
                    currentPictureMotion.NeedDispear = false;
                else
                    currentPictureMotion.NeedDispear = true;


                // Show is true only when the picture stays, that is, when NeedDispear is false.
                temp_state_hashtable.Add("Show", !currentPictureMotion.NeedDispear);

                if (Motion_Data.isEditor)
                    if (MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                        //调用ReflectionManagerType类中的ReflectionAddState方法更新初始化字典
                        if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                        {
                            MethodInfo tempMethodInfo = ReflectionManagerType.GetMethod("ReflectionAddState");

                            BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                            object[] tempObjectArray = new object[5]
                            {MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2,"State_Picture", pictureName,temp_state_hashtable };

                            tempMethodInfo.Invoke(MotionPlatformData.st_ReflectionManager, tempBindFlags, null, tempObjectArray, null);

                        }

                motion_list.Add(currentPictureMotion);
                return true;
            }
        }

        
    }

}
