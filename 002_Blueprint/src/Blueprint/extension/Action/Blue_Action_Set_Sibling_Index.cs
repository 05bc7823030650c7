/*
 * Sets an object's position among its siblings to an index taken from text or from a BlueInt
 * variable. ParaParser finds the object and the index. Init and Active each read the bool state
 * and, when it is true, call SetSiblingIndex once; there is no per-update step.
 */
using UnityEngine;
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Set_Sibling_Index : BlueActionBehaviour
    {
        private bool _switch = new bool();
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// A literal index is written into this instance, while a "*name" replaces it with the
        /// shared variable, whose value is read each time the index is applied.
        /// </summary>
        private BlueInt _index = new BlueInt();

        public Blue_Action_Set_Sibling_Index() {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Acts only if the flag is true at this moment; for example, index 0 moves the object
        /// ahead of its siblings.
        /// </summary>
        public override void Init(StateVariable state_variable) {
            _switch = (bool)StateVar.GetValue();
            if (_switch)
            {
                // ParaParser returns false unless the object was found, so this relies on a
                // successful parse.
                _blueObj.Value.transform.SetSiblingIndex(_index.Value);
            }
        }

        public override void Active() {
            _switch = (bool)StateVar.GetValue();
            if (_switch)
            {
                _blueObj.Value.transform.SetSiblingIndex(_index.Value);
            }
        }

        /// <summary>
        /// Expects the object and the index, e.g. "Panel" and "*order" or "2".
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length!= 2) 
            {
                Debug.LogError("SET_SIBLING_INDEX|设置子物体次序 响应需要2个传入参数，当前参数个数为"+para_array.Length+"个，请检查！");
                return false;
            }
            if(para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch 
                    {
                        Debug.LogError("SET_SIBLING_INDEX|设置子物体次序 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else 
                {
                    Debug.LogError("SET_SIBLING_INDEX|设置子物体次序 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else 
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if(_blueObj.Value== null)
            {
                Debug.LogError("SET_SIBLING_INDEX|设置子物体次序 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            if(para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // Exact type match, so only a BlueInt variable is accepted.
                    if(var.GetType() == typeof(BlueInt))
                    {
                        _index = (BlueInt)var;
                    }
                    else 
                    {
                        Debug.LogError("SET_SIBLING_INDEX|设置子物体次序 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_SIBLING_INDEX|设置子物体次序 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else 
            {
                try
                {
                    // int.Parse throws on text that is not an integer, such as "1.5"; the catch
                    // logs it and returns false.
                    _index.Value = int.Parse(para_array[1]);
                }
                catch 
                {
                    Debug.LogError("SET_SIBLING_INDEX|设置子物体次序 响应，传入参数格式警告： " + para_array[1]+"，应为int类型！");
                    return false;
                }
            }
            return true;
        }
    }
}
