/*
 * Sets a light's range from a float while the action's state is on. ParaParser finds the Light and
 * takes the range either as a literal parsed once or as a shared BlueFloat held by reference. Init
 * and Active turn StateVar into _switch. OnUpdate does the write, copying the float to Light.range
 * on each call while the flag is true. Init calls it once, so a state that starts on applies at
 * once.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_LIGHT_RANGE : BlueActionBehaviour
    {
        /// <summary>
        /// Rebuilt from StateVar on Init and Active; OnUpdate writes only while it is true.
        /// </summary>
        private bool _switch;

        //设置灯光
        private Light _light;

        //设置范围
        private BlueFloat _size = new BlueFloat();

        public Blue_Action_SET_LIGHT_RANGE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Needs ParaParser to have set _light, since OnUpdate uses it directly.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Zero is off and any other int is on, for example 1 or 7.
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
        /// The light target comes first and the range second; a bad entry is logged and makes the
        /// method return false straight away.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // A * prefix means a shared variable whose name follows the star.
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
                            Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Plain text is an object name looked up with GameObjectTools.FindGameObject; a
                // found object without a Light fails below.
                GameObject go = GameObjectTools.FindGameObject(para_array[0]);
                if (go)
                {
                    _light = go.GetComponent<Light>();
                }
                else
                {
                    Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_light)
                {
                    Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // The type check is exact, so only BlueFloat passes.
                    if (var.GetType() == typeof(BlueFloat))
                    {
                        _size = var as BlueFloat;
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // "10" gives a range of 10; unparsable text throws, and the catch reports it.
                    _size.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_LIGHT_RANGE|设置灯光范围 响应传入参数格式错误： " + para_array[1] + "，应为float类型格式，请重新填写参数！");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the flag only; OnUpdate writes the range.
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
        /// While the flag is on, each call copies the current float to Light.range; while it is
        /// off, the last range set stays.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                _light.range = _size.Value;
            }
        }
    }
}
