/*
 * Creates an empty GameObject with a given name, world position and rotation whenever a bool state
 * switches on. ParaParser fixes the name, position, rotation and an optional receiving
 * BlueGameObject. Literal values are written into this action's own Blue variables, while
 * "*"-prefixed names put the stored BlueVars themselves into the fields. Init and Active read the
 * bool and, when it is true, build a new object and store it in the receiver. Each true call
 * creates one more object.
 */
#pragma warning disable 0168
using System;
using DG.Tweening;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Data;
using UnityEngine;
using Newtonsoft.Json;
using Motion.MotionPlatform;
namespace Blueprint.@extension.Action
{
    /// <summary>
    /// 创建空物体
    /// </summary>
    public class Blue_Action_Create_Empty : BlueActionBehaviour
    {

        /// <summary>
        /// Last bool read from the state variable; it keeps its old value when the expected type is
        /// not bool.
        /// </summary>
        private bool _switch = false;
        private BlueString _name = new BlueString();
        /// <summary>
        /// World position of the new object; "none" or "null" gives the origin.
        /// </summary>
        private BlueVector3 _position = new BlueVector3();
        /// <summary>
        /// Euler angles in degrees, applied through eulerAngles; "none" or "null" gives no
        /// rotation.
        /// </summary>
        private BlueVector3 _rotation = new BlueVector3();
        /// <summary>
        /// Receives each created object; it stays private to this action when the fourth parameter
        /// is "none".
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();
        


        public Blue_Action_Create_Empty()
        {
            AddType(typeof(bool));
        }

        public override bool ParaParser(string[] para_array)
        {
            // Expected parameters are the name, position, rotation and receiving variable.
            if (para_array.Length != 4)
            {
                Debug.LogError("CREATE_EMPTY|创建空物体 响应参数个数传入错误，应为4个");
                return false;
            }
            //物体名称参数解析
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable of another type makes the cast throw; the catch logs the
                        // error and the parse fails.
                        _name = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _name.SetValue(para_array[0]);
            }
            //物体位置参数解析
            if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
            {
                _position.Value = new Vector3(0, 0, 0);
            }
            else if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _position = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                // Literal text goes through Motion_Compute.Vector3Conversion, which clears
                // parsed when it cannot parse the value.
                _position.Value = Motion_Compute.Vector3Conversion(para_array[1], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[1] + "，不是Vector3类型！");
                    return false;
                }
            }
            //物体角度参数解析
            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                // The same "none" or "null" rule as for position, giving a zero rotation.
                _rotation.Value = new Vector3(0, 0, 0);
            }
            else if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _rotation = (BlueVector3)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                _rotation.Value = Motion_Compute.Vector3Conversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[2] + "，不是Vector3类型！");
                    return false;
                }
            }
            //创建物体接收解析
            if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
            {
            }
           
            else if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Unlike the name, position and rotation, a literal is rejected here: the receiver
                // must be "none", "null" or a starred BlueGameObject variable.
                Debug.LogError("CREATE_EMPTY|创建空物体 响应传入参数格式错误： " + para_array[3] + "，应为\"None\"或者\"*\"开头的GameObject类型的BlueVar变量！");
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
                // Every true call creates a fresh object and replaces the receiver's value with
                // it; objects from earlier calls remain in the scene.
                _blueObj.SetValue(new GameObject(_name.Value));
                _blueObj.Value.transform.position = _position.Value;
                _blueObj.Value.transform.eulerAngles = _rotation.Value;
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
                _blueObj.SetValue(new GameObject(_name.Value));
                _blueObj.Value.transform.position = _position.Value;
                _blueObj.Value.transform.eulerAngles = _rotation.Value;
            }

        }
    }
}
