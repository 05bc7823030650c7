/*
 * Sets a spot light's cone angle from a float while the action's state is on. ParaParser resolves
 * the Light and the angle value, which is either a literal parsed once or a shared BlueFloat kept
 * by reference. Init and Active convert StateVar into _switch. OnUpdate copies the float to
 * Light.spotAngle on every call while the flag is true, and Init runs it once so an initial on
 * state takes effect immediately. The target only needs a Light component; its light type is not
 * checked.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_LIGHT_SPOT_ANGLE : BlueActionBehaviour
    {
        /// <summary>
        /// On/off flag taken from the state; OnUpdate acts only while it is true.
        /// </summary>
        private bool _switch;

        //设置灯光
        private Light _light;

        //设置角度
        private BlueFloat _angle = new BlueFloat();

        public Blue_Action_SET_LIGHT_SPOT_ANGLE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Expects a successful ParaParser, because OnUpdate reads _light and _angle.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Any value but 0 turns the flag on, so -3 and 1 both do.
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
        /// Two entries are required, the light and then the angle; each error path logs and returns
        /// false straight away.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // Names starting with * are shared variables: "*Spot" looks up "Spot", which must be
            // exactly a BlueGameObject.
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
                            Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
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
                    Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                // Unity's overloaded bool check treats a missing Light component as false.
                if (!_light)
                {
                    Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // Only an exact BlueFloat is accepted as a shared angle.
                    if (var.GetType() == typeof(BlueFloat))
                    {
                        _angle = var as BlueFloat;
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal such as "45" is stored as 45; text that float.Parse rejects goes
                    // to the catch.
                    _angle.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_LIGHT_SPOT_ANGLE|设置灯光聚光角度 响应传入参数格式错误： " + para_array[1] + "，应为float类型格式，请重新填写参数！");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the flag; switching off does not restore the previous angle.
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
        /// Writes the angle's current value on each call while the flag is on.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                _light.spotAngle = _angle.Value;
            }
        }
    }
}
