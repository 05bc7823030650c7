/*
 * Toggles a shared boolean variable each time the node fires with its trigger on. The trigger
 * state may be a bool or an int, and any nonzero int counts as on. ParaParser must bind the target
 * before Init or Active runs. Both recompute the switch from the state and, when it is on, negate
 * the bound BlueBool in place, so two firings restore the original value.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

using Blueprint.framework.impl;


namespace Blueprint.extension.Action
{
    /// <summary>
    /// 布尔值取反
    /// </summary>
    public class Blue_Action_BOOL_FLIP : BlueActionBehaviour
    {
        bool _switch;
        

        BlueBool _blueBool = new BlueBool();
        public Blue_Action_BOOL_FLIP()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {

            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // An int trigger maps 0 to off and every other value, negatives included, to on.
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            if (_switch)
            {
                _blueBool.Value = !_blueBool.Value;
            }

        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("BOOL_FLIP|布尔值取反 响应参数个数错误，应该为1个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    // The exact-type comparison accepts only BlueBool itself, not a subclass.
                    if (var.GetType() == typeof(BlueBool))
                    {

                        _blueBool = (BlueBool)var;
                    }
                    else
                    {
                        Debug.LogError("BOOL_FLIP|布尔值取反  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_FLIP|布尔值取反  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal is refused because flipping it would change only this node's private
                // holder. The target has to be a shared variable.
                Debug.LogError("BOOL_FLIP|布尔值取反  响应传入参数格式错误： " + para_array[0] + "，应为*开头的BlueBool变量，请检查参数填写！");
                return false;
            }


            return true;
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {

                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            if (_switch)
            {
                // Example: a variable holding false becomes true on this firing and false again on
                // the next.
                _blueBool.Value = !_blueBool.Value;
            }

        }
        


    }
}
