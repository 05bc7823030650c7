/*
 * Copies an object's tag into a shared string variable. ParaParser resolves the object and the
 * output and checks both. Init and Active read the tag again whenever the bool state is true, so a
 * tag change is picked up on the next activation.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 得到物体的标签名
    /// </summary>
    public class Blue_Action_Get_Tag : BlueActionBehaviour
    {
        /// <summary>
        /// Source object, checked for null at parse time. A literal name is resolved only once.
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Output. Only a "*"-prefixed shared string is accepted.
        /// </summary>
        private BlueString _blueTagStr = new BlueString();
        bool _switch;
        public Blue_Action_Get_Tag()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                UnityEngine.Debug.LogError("GET_TAG|获取标签 响应参数个数传入错误，应为2个");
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
                        UnityEngine.Debug.LogError("GET_TAG|获取标签 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_TAG|获取标签 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // This check runs after both paths, so a shared variable holding null also fails.
            if (_blueObj.Value == null)
            {
                UnityEngine.Debug.LogError("GET_TAG|获取标签 响应中，物体" + para_array[0] + "不存在！");
                return false;
            }
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _blueTagStr = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_TAG|获取标签 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_TAG|获取标签 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Literal output names are rejected, so the tag always reaches a shared variable.
                UnityEngine.Debug.LogError("GET_TAG|获取标签 响应中，传入参数" + para_array[1] + "不是\"*\"开头！");
                return false;
            }
            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            // The switch is read from a bool-typed state only; otherwise it keeps its last value.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                // An object with no tag assigned reports "Untagged", so the output is never empty
                // for an existing object.
                _blueTagStr.Value = _blueObj.Value.tag;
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
                // Same read as in Init, repeated on each activation.
                _blueTagStr.Value = _blueObj.Value.tag;
            }
        }
    }
}
