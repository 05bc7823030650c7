/*
 * Drives a light's intensity from a float while the action's state is on. ParaParser resolves the
 * Light and the value, which is either a literal number parsed once or a shared BlueFloat kept by
 * reference. Active only updates the on/off flag _switch. The actual write happens in OnUpdate,
 * which copies the float to Light.intensity whenever it runs with the flag on, so a shared float
 * changed elsewhere is followed. Init applies the value once straight away if the state starts on.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_LIGHT_INTENSITY : BlueActionBehaviour
    {
        /// <summary>
        /// Set from StateVar in Init and Active and read by OnUpdate; unchanged when ExpType is
        /// neither bool nor int.
        /// </summary>
        private bool _switch;

        //设置灯光
        private Light _light;

        //设置强度
        private BlueFloat _intensity = new BlueFloat();

        public Blue_Action_SET_LIGHT_INTENSITY()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Calls OnUpdate once so that an action starting in the on state takes effect before any
        /// later update.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Nonzero means on: 2 turns it on and 0 turns it off.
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
                OnUpdate();
            }
        }

        /// <summary>
        /// Two entries, target then value; the first failure logs and returns false, and fields set
        /// before it stay set.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // "*Name" reads a shared variable, and only an exact BlueGameObject type is accepted.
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
                            Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject go = GameObjectTools.FindGameObject(para_array[0]);
                if (go)
                {
                    _light = go.GetComponent<Light>();
                }
                else
                {
                    Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_light)
                {
                    Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // The type match is exact, so a shared variable of any other type, even a
                    // numeric one, is rejected.
                    if (var.GetType() == typeof(BlueFloat))
                    {
                        _intensity = var as BlueFloat;
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // Parsed with the current culture's number format, so "0.5" gives 0.5 where
                    // the point is the decimal separator; text that does not parse lands in the
                    // catch.
                    _intensity.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_LIGHT_INTENSITY|设置灯光强度 响应传入参数格式错误： " + para_array[1] + "，应为float类型格式，请重新填写参数！");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only flips the flag; turning it off stops further writes but leaves the last intensity
        /// on the light.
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
        }

        /// <summary>
        /// Writes the float's current value on every call while the flag is on; while it is off the
        /// light keeps its last intensity.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                _light.intensity = _intensity.Value;
            }
        }
    }
}
