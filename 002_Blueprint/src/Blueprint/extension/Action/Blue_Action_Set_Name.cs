/*
 * Renames a scene GameObject whenever the node's trigger state is true. ParaParser must run first:
 * it resolves the target object and the new name, and returns false with a logged error on any
 * failure. Each of the two may be written literally or as a "*"-prefixed reference to a shared
 * BlueVar. Init and Active then reread the trigger and, when it is on, assign the name, so a
 * referenced string's current value is used each time.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

using Blueprint.framework.impl;


namespace Blueprint.extension.Action
{
    /// <summary>
    /// 设置名字
    /// </summary>
    public class Blue_Action_Set_Name : BlueActionBehaviour
    {
        bool _switch;
        /// <summary>
        /// Replaced by the shared BlueGameObject when the first parameter is a "*" reference;
        /// otherwise this private instance holds the object found by path.
        /// </summary>
        BlueGameObject _blueObj = new BlueGameObject();
        BlueString _name = new BlueString();
        public Blue_Action_Set_Name()
        {
            // Only bool is added as a trigger type. Init and Active read the state only when its
            // ExpType is bool; otherwise _switch keeps its last value, which starts as false.
            AddType(typeof(bool));
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_NAME|设置名字 响应参数个数传入错误，应为2个");
                return false;
            }

            //ref_object
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A stored variable of another type makes this cast throw, and the catch
                        // turns that into a logged error and false.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SET_NAME|设置名字 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;

                    }
                }
                else
                {
                    Debug.LogError("SET_NAME|设置名字 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // The existence check runs once, at parse time. It also covers a referenced
            // BlueGameObject that holds no object; the object is not looked up again when the name
            // is assigned.
            if (_blueObj.Value == null)
            {
                Debug.LogError("SET_NAME|设置名字 响应中，物体" + para_array[0] + "不存在！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _name = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SET_NAME|设置名字 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_NAME|设置名字 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _name.Value = para_array[1];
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
                // The same assignment is repeated on every Active call with the switch on, taking
                // the name variable's value at that moment.
                _blueObj.Value.name = _name.Value;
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
                _blueObj.Value.name = _name.Value;
            }

        }
        
    }
}
