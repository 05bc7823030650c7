/*
 * Sets a light's flare when the action's state is on. ParaParser resolves the Light from a scene
 * object name or a shared GameObject variable. It loads the flare asset once from a Resources
 * path; unlike the target, the flare parameter has no * variable form. Init and Active turn
 * StateVar into the flag _switch and assign the stored flare only while it is true, leaving the
 * light unchanged otherwise.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_LIGHT_FLARE : BlueActionBehaviour
    {
        private bool _switch;

        //设置灯光
        private Light _light;

        //设置耀斑
        private Flare _flare;

        public Blue_Action_SET_LIGHT_FLARE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Applies the flare immediately if the state is already on, which needs ParaParser to have
        /// set _light.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Any nonzero value is on: 3 gives true and 0 gives false.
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
                _light.flare = _flare;
            }
        }

        /// <summary>
        /// Needs exactly two entries, a target and then a flare path; each failure logs and returns
        /// false at once.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_LIGHT_FLARE|设置灯光耀斑 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // "*Name" looks the name up among shared variables, and the variable's exact type must
            // be BlueGameObject.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (var.GetType() == typeof(BlueGameObject))
                    {
                        _light = (var as BlueGameObject).Value.GetComponent<Light>();
                        if (!_light)
                        {
                            Debug.LogError("SET_LIGHT_FLARE|设置灯光耀斑 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_FLARE|设置灯光耀斑 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_FLARE|设置灯光耀斑 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Without *, the text is passed straight to GameObjectTools.FindGameObject as the
                // object's name.
                GameObject go = GameObjectTools.FindGameObject(para_array[0]);
                if (go)
                {
                    _light = go.GetComponent<Light>();
                }
                else
                {
                    Debug.LogError("SET_LIGHT_FLARE|设置灯光耀斑 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_light)
                {
                    Debug.LogError("SET_LIGHT_FLARE|设置灯光耀斑 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                    return false;
                }
            }

            // The path is relative to a Resources folder and has no file extension; a missing
            // asset gives null, which the check below reports.
            _flare = (Flare)Resources.Load(para_array[1]);
            if (!_flare)
            {
                Debug.LogError("SET_LIGHT_FLARE|设置灯光耀斑 响应传入参数格式错误： " + para_array[1] + "，应该为完整路径，请重新填写路径！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called on each activation: it re-reads the state and reassigns the flare only when the
        /// state is on.
        /// </summary>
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
                _light.flare = _flare;
            }
        }
    }
}
