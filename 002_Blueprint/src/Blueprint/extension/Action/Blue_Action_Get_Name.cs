/*
 * Copies an object's name into a shared string variable. ParaParser resolves the object and the
 * output. Init and Active read the name again whenever the bool state is true, so a rename is
 * picked up on the next activation.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 得到某物体的名字
    /// </summary>
    public class Blue_Action_Get_Name : BlueActionBehaviour
    {
        /// <summary>
        /// Source object. A literal name is looked up once at parse time, while a shared variable
        /// can change between activations.
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Output. Only a "*"-prefixed shared string is accepted.
        /// </summary>
        private BlueString _blueName = new BlueString();
        bool _switch;
        public Blue_Action_Get_Name()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                UnityEngine.Debug.LogError("GET_NAME|获取名字 响应参数个数传入错误，应为2个");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_NAME|获取名字 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_NAME|获取名字 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // This check covers both paths, so a shared variable holding null also fails parsing.
            if (_blueObj.Value == null)
            {
                UnityEngine.Debug.LogError("GET_NAME|获取名字 响应中，传入参数" + para_array[0] + "该物体在场景中找不到！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _blueName = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_NAME|获取名字 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_NAME|获取名字 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Literal output names are rejected.
                UnityEngine.Debug.LogError("GET_NAME|获取名字 响应中，传入参数" + para_array[1] + "不是\"*\"开头的BlueString类型！");
                return false;
            }
            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            // The switch comes from a bool-typed state only and otherwise keeps its last value.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                // The object is checked again because it may be gone after parsing. Unity's ==
                // treats a destroyed object as null, so this logs an error instead of throwing,
                // and the output keeps its previous name.
                if (_blueObj.Value == null)
                {
                    UnityEngine.Debug.LogError("GET_NAME|获取名字 响应中传入的物体为空！");
                }
                else
                {
                    _blueName.Value = _blueObj.Value.name;
                }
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
                if (_blueObj.Value == null)
                {
                    UnityEngine.Debug.LogError("GET_NAME|获取名字 响应中传入的物体为空！");
                }
                else
                {
                    // Same guarded read as in Init.
                    _blueName.Value = _blueObj.Value.name;
                }
            }
        }
    }
}
