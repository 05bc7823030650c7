/*
 * Switches a light's kind between spot, directional, point and area when the action's state is on.
 * ParaParser resolves the Light and turns the second entry into a code from 1 to 4, stored in
 * _type. Init and Active convert StateVar into _switch. Only when it is true do they map that code
 * to a LightType and assign it. The kind is decided once at parse time, and it has no
 * shared-variable form.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_LIGHT_TYPE : BlueActionBehaviour
    {
        /// <summary>
        /// Rebuilt from StateVar on each Init and Active; it keeps its old value for any other
        /// ExpType.
        /// </summary>
        private bool _switch;

        //设置灯光
        private Light _light;

        //设置类型
        private int _type;

        public Blue_Action_SET_LIGHT_TYPE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Applies the stored kind at once if the state is already on; this needs _light from a
        /// successful ParaParser.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Nonzero is on, so 4 turns it on and 0 leaves it off.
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
                // The default case covers _type 0 and leaves the light's kind unchanged.
                switch (_type)
                {
                    case 1:
                        _light.type = LightType.Spot;
                        break;
                    case 2:
                        _light.type = LightType.Directional;
                        break;
                    case 3:
                        _light.type = LightType.Point;
                        break;
                    case 4:
                        _light.type = LightType.Area;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Needs two entries, target then kind; on the first problem it logs and returns false,
        /// keeping any _light already found.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError(" SET_LIGHT_TYPE|设置灯光类型 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // "*Name" refers to a shared variable that must be exactly a BlueGameObject.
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
                            Debug.LogError("SET_LIGHT_TYPE|设置灯光类型 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_TYPE|设置灯光类型 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_TYPE|设置灯光类型 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Without *, the entry is used as an object name for
                // GameObjectTools.FindGameObject.
                GameObject go = GameObjectTools.FindGameObject(para_array[0]);
                if (go)
                {
                    _light = go.GetComponent<Light>();
                }
                else
                {
                    Debug.LogError("SET_LIGHT_TYPE|设置灯光类型 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_light)
                {
                    Debug.LogError("SET_LIGHT_TYPE|设置灯光类型 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                    return false;
                }
            }

            // Matching is case-insensitive through ToLower, so "Spot", "SPOT" and "1" all give 1,
            // and the Chinese names are compared as written. Surrounding spaces are not trimmed,
            // so " spot" fails.
            if (para_array[1].ToLower() == "spot" || para_array[1].ToLower() == "1" || para_array[1].ToLower() == "聚光灯")
            {
                _type = 1;
            }

            else if (para_array[1].ToLower() == "directional" || para_array[1].ToLower() == "2" || para_array[1].ToLower() == "平行灯")
            {
                _type = 2;
            }

            else if (para_array[1].ToLower() == "point" || para_array[1].ToLower() == "3" || para_array[1].ToLower() == "点光源")
            {
                _type = 3;
            }

            else if (para_array[1].ToLower() == "area" || para_array[1].ToLower() == "4" || para_array[1].ToLower() == "区域光")
            {
                _type = 4;
            }

            else
            {
                // Any other text, for example "5" or "sun", is rejected, and _type keeps its
                // previous value.
                Debug.LogError(" SET_LIGHT_TYPE|设置灯光类型 响应传入参数格式错误，应为（1：spot：聚光灯）、（2：directional：平行光）、（3：point：点光源）、（4：area：区域光） ，当前为：" + para_array[1] + "，请重新填写参数！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-reads the state and, when it is on, reapplies the kind chosen at parse time.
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
                // Same code-to-LightType mapping as in Init; the two must be kept in step.
                switch (_type)
                {
                    case 1:
                        _light.type = LightType.Spot;
                        break;
                    case 2:
                        _light.type = LightType.Directional;
                        break;
                    case 3:
                        _light.type = LightType.Point;
                        break;
                    case 4:
                        _light.type = LightType.Area;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
