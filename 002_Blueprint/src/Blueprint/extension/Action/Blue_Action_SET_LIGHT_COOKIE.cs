/*
 * Puts a chosen texture onto a light as its cookie when the action's state is on. ParaParser must
 * run first. It resolves the target Light from a scene object name or a shared GameObject
 * variable. It takes the texture from a Resources path, a shared texture variable or a shared
 * string variable that holds a path. Init and Active read StateVar, turn it into the on/off flag
 * _switch, and assign the stored texture to Light.cookie only while that flag is true; when it is
 * false the light is left as it was.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_LIGHT_COOKIE : BlueActionBehaviour
    {
        /// <summary>
        /// Rebuilt from StateVar on every Init and Active; when ExpType is neither bool nor int it
        /// keeps its last value, false at first.
        /// </summary>
        private bool _switch;

        //设置灯光
        private Light _light;

        // 纹理
        private BlueTexture _texBlue = new BlueTexture();

        /// <summary>
        /// int and bool are the two ExpType cases that Init and Active convert into _switch.
        /// </summary>
        public Blue_Action_SET_LIGHT_COOKIE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Applies the cookie at once if the state is already on; _light is only set by ParaParser,
        /// so a successful parse must come first.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Any nonzero int counts as on: 1, -1 and 5 all give true, and only 0 gives false.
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
                _light.cookie = _texBlue.Value;
            }
        }

        /// <summary>
        /// Takes exactly two entries, target then texture, and stops at the first problem with a
        /// logged error and false; fields set before the failing step keep their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // A leading * marks a shared variable name, so "*Lamp" looks up "Lamp"; the type check
            // is exact, so only a BlueGameObject passes.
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
                            Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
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
                    Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                // Unity's bool test on a component is false when GetComponent found none.
                if (!_light)
                {
                    Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                    return false;
                }
            }



            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (var.GetType() == typeof(BlueTexture))
                    {
                        _texBlue = var as BlueTexture;
                    }
                    else if (var.GetType() == typeof(BlueString))
                    {
                        // A string variable is read once here as a Resources path, so changing
                        // that string later does not change the cookie.
                        Texture ttx = (Texture)Resources.Load((var as BlueString).Value);
                        if (!ttx)
                        {
                            Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[1] + "，路径名不正确，请检查填入数据！");
                            return false;
                        }
                        _texBlue.Value = ttx;
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Texture类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Resources.Load returns null when nothing is at the path, and the check below
                // reports that.
                Texture tex = (Texture)Resources.Load(para_array[1]);
                if (!tex)
                {
                    Debug.LogError("SET_LIGHT_COOKIE|设置灯光投射纹理 响应传入参数格式错误： " + para_array[1] + "，应为完整路径名称，请检查填入数据！");
                    return false;
                }
                _texBlue.Value = tex;
            }

            return true;
        }

        /// <summary>
        /// Re-reads the state and, when it is on, sets the cookie again; when it is off nothing is
        /// undone.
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
                _light.cookie = _texBlue.Value;
            }
        }
    }
}
