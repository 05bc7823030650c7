/*
 * Stores the object this action component is attached to into a shared object variable. ParaParser
 * accepts a single "*"-prefixed output name. Init and Active write the owner whenever the bool
 * state is true.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 得到本体
    /// </summary>
    public class Blue_Action_Get_Owner : BlueActionBehaviour
    {
        /// <summary>
        /// Output. It is always a shared variable after a successful parse.
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();
        bool _switch;
        public Blue_Action_Get_Owner()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            // Exactly one setting is allowed: the output variable.
            if (para_array.Length != 1)
            {
                UnityEngine.Debug.LogError("GET_OWNER|获取脚本宿主 响应参数个数传入错误，应为1个");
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
                        UnityEngine.Debug.LogError("GET_OWNER|获取脚本宿主 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_OWNER|获取脚本宿主 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal is rejected because the owner must be written to a shared variable.
                UnityEngine.Debug.LogError("GET_OWNER|获取脚本宿主 响应中，传入参数" + para_array[0] + "不是\"*\"开头的BlueGameObject类型！");
                return false;
            }
            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            // If the state is not bool-typed, the switch stays false and nothing is written.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                // transform.gameObject is the object hosting this component, so the result depends
                // only on where the action is attached, not on any setting.
                _blueObj.Value = transform.gameObject;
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
                _blueObj.Value = transform.gameObject;
            }
        }
    }
}
