/*
 * Copies an object's layer index into a shared int variable. ParaParser resolves the object and
 * the output variable and checks both. Init and Active read the layer again whenever the bool
 * state is true, so a layer change is picked up on the next activation.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 得到物体所在的渲染层id
    /// </summary>
    public class Blue_Action_Get_LayerID : BlueActionBehaviour
    {
        /// <summary>
        /// Source object; it is checked for null at parse time.
        /// </summary>
        private BlueGameObject _targetObj = new BlueGameObject();
        /// <summary>
        /// Output. Only a "*"-prefixed shared int is accepted.
        /// </summary>
        private BlueInt _blueInt = new BlueInt();
        bool _switch;
        public Blue_Action_Get_LayerID()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                UnityEngine.Debug.LogError("GET_LAYER|获取层 响应参数个数传入错误，应为2个");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _targetObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // A shared variable must already hold an object at parse time. The later
                        // check covers the literal-name path as well.
                        if (_targetObj.Value == null)
                        {
                            UnityEngine.Debug.LogError("GET_LAYER|获取层  响应中，物体" + para_array[0].Substring(1) + "不存在！");
                            return false;
                        }
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_LAYER|获取层  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_LAYER|获取层  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _targetObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_targetObj.Value == null)
            {
                UnityEngine.Debug.LogError("GET_LAYER|获取层  响应中，物体" + para_array[0] + "不存在！");
                return false;
            }
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _blueInt = (BlueInt)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_LAYER|获取层 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_LAYER|获取层 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Literal output names are rejected, so the layer always reaches a shared
                // variable.
                UnityEngine.Debug.LogError("GET_LAYER|获取层 响应中，传入参数" + para_array[1] + "不是\"*\"开头！");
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
                // Unity layers are integers from 0 to 31; for example, an object on the Default
                // layer gives 0.
                _blueInt.Value = _targetObj.Value.layer;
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
                _blueInt.Value = _targetObj.Value.layer;
            }
        }

    }
}
