/*
 * Sets the tag of a scene GameObject whenever the node's trigger state is true. ParaParser must
 * succeed first: it binds the target object and the tag text, each either literally or through a
 * "*"-prefixed shared BlueVar, and logs an error and returns false on any problem. Init and Active
 * reread the trigger and, when it is on, write the tag, so a referenced string's current value is
 * applied each time.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

using Blueprint.framework.impl;


namespace Blueprint.extension.Action
{
    /// <summary>
    /// 设置标签
    /// </summary>
    public class Blue_Action_Set_Tag : BlueActionBehaviour
    {
        bool _switch;
        /// <summary>
        /// Holds the object found by path for a literal parameter; a "*" parameter swaps in the
        /// shared BlueGameObject itself.
        /// </summary>
        BlueGameObject _blueObj = new BlueGameObject();
        BlueString _tagName = new BlueString();
        public Blue_Action_Set_Tag()
        {
            // Bool is the only trigger type added. When the state's ExpType is anything else,
            // _switch is left unchanged, and it starts as false.
            AddType(typeof(bool));
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_TAG|设置标签 响应参数个数传入错误，应为2个");
                return false;
            }

            //ref_object
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // If the named variable is not a BlueGameObject, the cast throws and the
                        // catch reports it as a format error.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SET_TAG|设置标签 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;

                    }
                }
                else
                {
                    Debug.LogError("SET_TAG|设置标签 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Checked only here, so a null object in either the literal or the referenced form
            // stops parsing. Nothing re-checks it in Init or Active.
            if (_blueObj.Value == null)
            {
                Debug.LogError("SET_TAG|设置标签 响应中，物体" + para_array[0] + "不存在！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _tagName = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SET_TAG|设置标签 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TAG|设置标签 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _tagName.Value = para_array[1];
            }

            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // Unity accepts only tags already defined in the project's tag settings, so the
                // text must name one of those.
                _blueObj.Value.tag = _tagName.Value;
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
                _blueObj.Value.tag = _tagName.Value;
            }

        }

    }
}
