/*
 * Sets a texture's tiling scale on a material as a scripted action, targeting either one of a
 * renderer's materials or a material stored in a material variable. ParaParser must run first: it
 * checks six parameters and fills the shared fields with the renderer, index, material source,
 * property name and x and y values, failing with a logged error at the first bad one. Init and
 * Active map the state variable to an on/off switch. OnUpdate applies the scale only while the
 * switch is on, and Init applies it once immediately when it starts on.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_TEXTURE_SCALE : BlueActionBehaviour
    {
        /// <summary>
        /// Gate for OnUpdate, set from the state variable by Init and Active.
        /// </summary>
        bool _switch;
        Renderer _renderer;
        /// <summary>
        /// Material slot on the renderer; holds a parsed literal in its own instance, or becomes
        /// the referenced BlueInt when parameter 1 begins with an asterisk.
        /// </summary>
        BlueInt _materialNum = new BlueInt();
        string _propertiesName;
        BlueFloat _xFloat = new BlueFloat();
        BlueFloat _yFloat = new BlueFloat();
        /// <summary>
        /// When true the scale goes to the renderer's material at _materialNum; when false it goes
        /// to the value of _blueMaterial.
        /// </summary>
        bool _isgameObjMaterial;
        BlueMaterial _blueMaterial = new BlueMaterial();

        /// <summary>
        /// Registers int and bool, the two state types that Init and Active know how to read.
        /// </summary>
        public Blue_Action_SET_TEXTURE_SCALE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Bool states pass straight through; int states are on unless zero, so 1 or -2 give on
            // and 0 gives off. Other types keep the previous switch value.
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
            // A switch that starts on applies the scale straight away during Init.
            if (_switch)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Six parameters: object, material index, material source, property name, x scale and y
        /// scale. An asterisk prefix refers to a BlueVar by the name that follows it, so "*wall"
        /// reads the variable wall. The first failure logs and returns false, so fields for later
        /// parameters stay unset.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 6)
            {
                Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应参数个数错误，应该为6个参数！");
                return false;
            }

            // The object comes from a BlueGameObject variable when prefixed, otherwise from a
            // scene search by name, and it must have a Renderer.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar obj = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (obj.GetType() == (typeof(BlueGameObject)))
                    {
                        _renderer = (((BlueGameObject)obj).Value).GetComponent<Renderer>();
                        if (!_renderer)
                        {
                            Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
                if (obj)
                {
                    _renderer = obj.GetComponent<Renderer>();
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }

                if (!_renderer)
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                    return false;
                }
            }


            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar obj = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (obj.GetType() == (typeof(BlueInt)))
                    {
                        _materialNum = (BlueInt)obj;
                    }
                    else
                    {
                        Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BleuInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // int.Parse throws on non-numeric or out-of-range text, and the catch turns that
                // into a logged format error.
                try
                {
                    _materialNum.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] + "，请重新填写参数！");
                    return false;
                }
            }

            // Bounds check against the renderer's material count: with three materials the valid
            // indices are 0 to 2, and 3 is rejected. It runs even when a material variable
            // supplies the material.
            if (_materialNum.Value < 0 || _materialNum.Value > _renderer.materials.Length - 1)
            {
                Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误，index超出materials数组长度范围，： " + para_array[1] + "，请重新填写参数！");
                return false;
            }

            // Matches none or null in any letter case to use the renderer's material; plain text
            // that is neither of these and has no asterisk fails.
            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                _isgameObjMaterial = true;
            }
            else if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar obj = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (obj.GetType() == (typeof(BlueMaterial)))
                    {
                        _blueMaterial = (BlueMaterial)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        _isgameObjMaterial = false;
                    }
                    else
                    {
                        Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Material类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[2] + "，请重新填写参数！");
                return false;
            }

            // Must come after the index and the source are known, since HasProperty depends on
            // both.
            _propertiesName = para_array[3];
            if (!HasProperty())
            {
                Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + _propertiesName + "，目标物体材质球的shader不包含该属性！");
                return false;
            }

            // Each scale component may be a BlueFloat variable or a number parsed by float.Parse.
            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    IBlueVar obj = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (obj.GetType() == (typeof(BlueFloat)))
                    {
                        _xFloat = (BlueFloat)obj;
                    }
                    else
                    {
                        Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _xFloat.Value = float.Parse(para_array[4], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[4] + "，请重新填写参数！");
                    return false;
                }
            }

            if (para_array[5].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                {
                    IBlueVar obj = BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                    if (obj.GetType() == (typeof(BlueFloat)))
                    {
                        _yFloat = (BlueFloat)obj;
                    }
                    else
                    {
                        Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[5] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _yFloat.Value = float.Parse(para_array[5], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    Debug.LogError("SET_TEXTURE_SCALE|设置纹理尺寸 响应传入参数格式错误： " + para_array[5] + "，请重新填写参数！");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Looks for the property on whichever material OnUpdate will scale, so a name missing from
        /// that shader fails during parsing and does not surface later in OnUpdate.
        /// </summary>
        private bool HasProperty()
        {
            if (_isgameObjMaterial)
            {
                if (_renderer.materials[_materialNum.Value].HasProperty(_propertiesName))
                    return true;
                else
                    return false;
            }
            else
            {
                if (_blueMaterial.Value.HasProperty(_propertiesName))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Only refreshes the switch with the Init mapping; the scale itself is written on the next
        /// OnUpdate.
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
        /// Reapplies the scale on every call while on, reading X and Y each time; for example X 2
        /// and Y 2 tile the texture twice along each axis.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                if (_isgameObjMaterial)
                {
                    // Renderer.materials hands out per-renderer material instances, so other
                    // objects using the same material asset keep their scale.
                    _renderer.materials[_materialNum.Value].SetTextureScale(_propertiesName, new Vector2(_xFloat.Value, _yFloat.Value));
                }
                else
                {
                    _blueMaterial.Value.SetTextureScale(_propertiesName, new Vector2(_xFloat.Value, _yFloat.Value));
                }
            }
        }
    }

}
