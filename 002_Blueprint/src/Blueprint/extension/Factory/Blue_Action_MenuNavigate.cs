/*
 * Moves a camera rig to named viewpoints loaded from a spreadsheet. ParaParser reads rows of name,
 * position, rig Euler angles and child Euler angles into a static table, then binds the rig object
 * and the BlueString variable whose value picks the viewpoint. Init and Active read the bool state
 * and, when it is true, call NavigatePosition with that string's current value. The table and the
 * rig reference are static, so all instances share them, and rows loaded earlier are kept across
 * parses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using System.IO;
using Blueprint.Data;

namespace Blueprint.extension.Factory
{
    public class Blue_Action_MenuNavigate : BlueActionBehaviour
    {
        /// <summary>
        /// Shared by every instance; ParaParser either replaces it with a bound BlueGameObject
        /// variable or with a new BlueGameObject holding a scene object.
        /// </summary>
        private static BlueGameObject _cameraGameObject = new BlueGameObject();
        private bool _switch;
        /// <summary>
        /// Maps a viewpoint name to three vectors: rig position, rig Euler angles, and Euler angles
        /// of the rig's first child.
        /// </summary>
        private static Dictionary<String, Vector3[]> _navSet = new Dictionary<string, Vector3[]>();
        /// <summary>
        /// Replaced by the BlueString variable named in the fourth parameter; its value is read on
        /// every Init and Active, so setting the variable and then activating moves to that
        /// viewpoint.
        /// </summary>
        private BlueString _keyString = new BlueString();

        /// <summary>
        /// 参数，导航名，位置， 欧拉角
        /// </summary>
        public Blue_Action_MenuNavigate() : base()
        {
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // Navigates on Init as well, so a state that starts true moves the camera at once.
                NavigatePosition(_keyString.Value);
            }
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                NavigatePosition(_keyString.Value);
            }
        }

        /// <summary>
        /// Unknown keys do nothing. Position and angles are world-space, and the third vector
        /// applies only to child 0, so it is ignored when the rig has no children.
        /// </summary>
        public static void NavigatePosition(String key)
        {
            if (_navSet.ContainsKey(key))
            {
                _cameraGameObject.Value.transform.position = _navSet[key][0];
                _cameraGameObject.Value.transform.eulerAngles = _navSet[key][1];
                if (_cameraGameObject.Value.transform.childCount > 0)
                {
                    _cameraGameObject.Value.transform.GetChild(0).eulerAngles = _navSet[key][2];
                }
            }

        }

        public override bool ParaParser(string[] para_array)
        {
            // Four parameters: spreadsheet path relative to Application.dataPath, sheet name, rig
            // object name or *BlueGameObject variable, and *BlueString variable that holds the
            // viewpoint key.
            if (para_array.Length != 4)
            {
                Debug.LogError("MENU_NAVIGATE|菜单漫游 响应参数个数错误，应该为4个参数！");
                return false;
            }

            //读取菜单导航表格
            string excelDir = para_array[0].Trim(new char[] { ' ', '\\', '/' });
            // Spaces and slashes are trimmed from both ends before joining, so "/Data/nav.xlsx"
            // becomes dataPath + "/Data/nav.xlsx".
            excelDir = Application.dataPath + "/" + excelDir;

            if (!File.Exists(excelDir))
            {
                Debug.LogError("MENU_NAVIGATE|菜单漫游 响应参数错误，菜单导航文件不存在，路径：" + excelDir + "，请检查！");

                return false;
            }

            BlueExcelReader excelRd = new BlueExcelReader();
            BlueTable tb = excelRd.TableReader(excelDir, para_array[1], true);
            if (tb != null)
            {
                for (int i = 0; i < tb.RowCount; i++)
                {
                    // Column 0 is the key and columns 1 to 3 hold "x,y,z" text; a repeated key
                    // keeps its first row and logs a warning with the cell position, which also
                    // happens for every row when the same sheet is parsed again.
                    string navKey = tb[i][0].Trim();
                    if (!_navSet.ContainsKey(navKey))
                    {
                        Vector3[] vecArray = new Vector3[3];
                        vecArray[0] = StringToVector3(tb[i][1].Trim());
                        vecArray[1] = StringToVector3(tb[i][2].Trim());
                        vecArray[2] = StringToVector3(tb[i][3].Trim());
                        _navSet.Add(navKey, vecArray);
                    }
                    else
                    {
                        Debug.LogWarning("MENU_NAVIGATE|菜单漫游 响应，该导航位置已记录，请勿重复记录，物体名：" + navKey + "，位置（" + tb.Pos(i, 0) + "）。");
                    }
                }
            }
            else
            {
                Debug.LogError("MENU_NAVIGATE|菜单漫游 响应参数错误，Sheet名：" + para_array[1] + "，该Sheet名对应的表格不存在，请检查！");
                return false;
            }

            //获取摄像机物体
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar blue_var;
                    blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        // Replaces the whole static field, so later navigation follows that
                        // variable's Value.
                        _cameraGameObject = (BlueGameObject)blue_var;
                    }
                    else
                    {
                        Debug.LogError("MENU_NAVIGATE|菜单漫游 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MENU_NAVIGATE|菜单漫游 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject cameraObject = GameObjectTools.FindGameObject(para_array[2]);
                if (cameraObject)
                {
                    // Replaces the shared field with a new holder, leaving any bound variable untouched.
                    _cameraGameObject = new BlueGameObject { Value = cameraObject };
                }
                else
                {
                    Debug.LogError("MENU_NAVIGATE|菜单漫游 响应传入参数格式错误： " + para_array[2] + "，当前场景下不存在该物体！");
                    return false;
                }
            }

            //获取变量
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar blue_var;
                    blue_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _keyString = (BlueString)blue_var;
                    }
                    else
                    {
                        Debug.LogError("MENU_NAVIGATE|菜单漫游 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MENU_NAVIGATE|菜单漫游 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Only a *variable reference is accepted for the key; a plain string fails.
                Debug.LogError("MENU_NAVIGATE|菜单漫游 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueString类型！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 转
        /// </summary>
        /// <param name="vec_str"></param>
        /// <returns></returns>
        private Vector3 StringToVector3(string vec_str)
        {
            // 格式类似于//1,1,1
            string[] components = vec_str.Split(',', '，');
            // Splits on an ASCII or full-width comma, so "1,2.5，3" gives (1, 2.5, 3); fewer than
            // three parts throws an index exception, and float.Parse throws on text that is not a
            // number.
            return new Vector3(float.Parse(components[0], CultureInfo.InvariantCulture), float.Parse(components[1], CultureInfo.InvariantCulture), float.Parse(components[2], CultureInfo.InvariantCulture));
        }
    }
}
