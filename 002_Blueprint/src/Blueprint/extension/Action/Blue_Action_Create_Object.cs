/*
 * Copies a prefab from Resources into the scene at a given position and rotation whenever a bool
 * state switches on, and can rename the copy. ParaParser loads the prefab once, from a literal
 * path or a "*"-prefixed BlueString. It also parses the name, position and rotation and an
 * optional receiving BlueGameObject variable. Init and Active read the bool and, when it is true,
 * instantiate the prefab that _blueObj holds and store the copy in the receiving variable, so
 * each copy is made from the prefab.
 */
#pragma warning disable 0168
using System;
using DG.Tweening;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Data;
using UnityEngine;
using Motion.MotionPlatform;
namespace Blueprint.@extension.Action
{
    /// <summary>
    /// 创建物体
    /// </summary>
    public class Blue_Action_Create_Object : BlueActionBehaviour
    {
        /// <summary>
        /// True only when a name was given; otherwise the copy keeps the name Unity gives it.
        /// </summary>
        private bool _setName = false;
        private bool _switch = false;
        /// <summary>
        /// Path given to Resources.Load, relative to a Resources folder and without a file
        /// extension.
        /// </summary>
        private BlueString _info = new BlueString();
        private BlueString _name = new BlueString();
        private BlueVector3 _position = new BlueVector3();
        private BlueVector3 _rotation = new BlueVector3();
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Receiving variable bound during ParaParser when the fifth parameter names one.
        /// </summary>
        private BlueGameObject _receiveObj = new BlueGameObject();
        
        public Blue_Action_Create_Object()
        {
            AddType(typeof(bool));
        }

        public override bool ParaParser(string[] para_array)
        {
            // Expected parameters are the prefab path, name, position, rotation and receiving
            // variable.
            if (para_array.Length != 5)
            {
                Debug.LogError("CREATE_OBJECT|创建物体 响应参数个数传入错误，应为5个");
                return false;
            }
            //prebas路径解析
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable of another type makes the cast throw; the catch logs the
                        // error and the parse fails.
                        _info = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("CREATE_OBJECT|创建物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CREATE_OBJECT|创建物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
               _info.SetValue(para_array[0]);
            }
            // The prefab is loaded during parsing, so a path with nothing behind it fails before
            // any other parameter is read.
            _blueObj = (BlueGameObject)(GameObject)Resources.Load(_info.Value);
            if (_blueObj.Value == null)
            {
                Debug.LogError("CREATE_OBJECT|创建物体 响应所设置路径:Resources/" + _info.Value + "物体不存在！");
                return false;
            }
            //物体名称参数解析
            if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
            {
                // "none" or "null", in any letter case, leaves the copy's name unchanged.
                _setName = false;
            }
            else if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _name = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("CREATE_OBJECT|创建物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是string类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CREATE_OBJECT|创建物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _setName = true;
            }
            else
            {
                _name.SetValue(para_array[1]);
                _setName = true;
            }
            //物体位置参数解析
            if (para_array[2].ToLower()=="none"||para_array[2].ToLower()=="null")
            {
                _position.Value = new Vector3(0, 0, 0);
            }
            else
            {
                bool parsed = true;
                // The text is lower-cased and then parsed by Motion_Compute.Vector3Conversion,
                // which clears parsed when it cannot read it.
                _position.Value = Motion_Compute.Vector3Conversion(para_array[2].ToLower(), ref parsed);
                if (!parsed)
                {
                    Debug.LogError("CREATE_OBJECT|创建物体 响应物体位置参数传入错误： "+para_array[2] +"，应为Vector3类型！");
                    return false;
                }
            }
            //物体角度参数解析
            if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
            {
                // The same "none" or "null" rule as for position, giving a zero rotation.
                _rotation.Value = new Vector3(0, 0, 0);
            }
            else
            {
                bool parsed = true;
                _rotation.Value = Motion_Compute.Vector3Conversion(para_array[3].ToLower(), ref parsed);
                if (!parsed)
                {
                    Debug.LogError("CREATE_OBJECT|创建物体 响应物体角度参数传入错误： " + para_array[3] + "，应为Vector3类型！");
                    return false;
                }
            }
            //创建物体接收解析
            if (para_array[4].ToLower() == "none" || para_array[4].ToLower() == "null")
            {
            }
            else if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    try
                    {
                        // A variable of another type makes the cast throw; the catch logs the
                        // error and the parse fails.
                        _receiveObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                        _receiveObj.Value = _blueObj.Value;
                    }
                    catch
                    {
                        Debug.LogError("CREATE_OBJECT|创建物体 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CREATE_OBJECT|创建物体 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal receiver is rejected: it must be "none", "null" or a starred
                // GameObject variable.
                Debug.LogError("CREATE_OBJECT|创建物体 响应传入参数格式错误： " + para_array[4] + "，应为\"None\"或者\"*\"开头的GameObject类型的BlueVar变量！");
                return false;
            }
            return true;
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == (typeof(bool)))
            {
                _switch = (bool)(StateVar.GetValue());
            }
            if (_switch)
            {
                // Euler angles in degrees become a rotation; for example (0, 90, 0) turns the copy
                // a quarter turn about the y axis.
                Quaternion temp = Quaternion.Euler(_rotation.Value);
                // Instantiate places the copy at the parsed world position with that rotation, and
                // the copy replaces the receiving variable's value; _blueObj keeps the prefab.
                _receiveObj.Value = UnityEngine.Object.Instantiate(_blueObj.Value, _position.Value, temp);
                if (_setName)
                {
                    // The rename runs only when a name was parsed.
                    _receiveObj.Value.name = _name.Value;
                }
            }
        }

        /// <summary>
        /// Same steps as Init, run on each later state change.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == (typeof(bool)))
            {
                _switch = (bool)(StateVar.GetValue());
            }
            if (_switch)
            {
                Quaternion temp = Quaternion.Euler(_rotation.Value);
                _receiveObj.Value = UnityEngine.Object.Instantiate(_blueObj.Value, _position.Value, temp);
                if (_setName)
                {
                    _receiveObj.Value.name = _name.Value;
                }
            }

        }
    }
}
