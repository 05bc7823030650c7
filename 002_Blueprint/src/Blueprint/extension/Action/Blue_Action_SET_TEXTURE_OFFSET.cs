/*
 * Sets a texture offset on a material as a scripted action, either on one of a renderer's
 * materials or on a material held in a material variable. ParaParser runs first and turns six text
 * parameters into the renderer, the material index, the material source, the shader property name
 * and the x and y values. It logs an error and rejects the action at the first bad parameter. Init
 * and Active turn the state variable into an on/off switch, and OnUpdate writes the offset only
 * while that switch is on. Init also writes it once right away when the switch starts on.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_TEXTURE_OFFSET : BlueActionBehaviour
    {
        /// <summary>
        /// On/off state taken from the state variable; OnUpdate does nothing while it is false.
        /// </summary>
        bool _switch;
        Renderer _renderer;
        /// <summary>
        /// Index into the renderer's materials array; starts as a private instance holding a parsed
        /// literal, and is replaced by the named BlueInt when parameter 1 uses the asterisk form.
        /// </summary>
        BlueInt _materialNum = new BlueInt();
        string _propertiesName;
        BlueFloat _xFloat = new BlueFloat();
        BlueFloat _yFloat = new BlueFloat();
        /// <summary>
        /// True when parameter 2 is none or null, which sends the offset to the renderer's own
        /// material at _materialNum instead of to _blueMaterial.
        /// </summary>
        bool _isgameObjMaterial;
        BlueMaterial _blueMaterial = new BlueMaterial();

        /// <summary>
        /// Int and bool are the only two state-variable types that Init and Active turn into the
        /// switch.
        /// </summary>
        public Blue_Action_SET_TEXTURE_OFFSET()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // A bool state is used as it is; an int state counts as on when nonzero, so 0 gives
            // off and 3 gives on. Any other type leaves _switch at its previous value.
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
            // Applies the offset at once when the action starts switched on, instead of waiting
            // for the next OnUpdate.
            if (_switch)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Expects exactly six parameters in this order: target object, material index, material
        /// source, shader property name, x and y. A leading asterisk means the rest of the text
        /// names a BlueVar, so "*door" looks up the variable door. Returns false at the first
        /// invalid parameter, and the fields after it stay unset.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 6)
            {
                Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应参数个数错误，应该为6个参数！");
                return false;
            }

            // With an asterisk the name must refer to a BlueGameObject variable; otherwise the
            // text is looked up as an object in the scene. In both cases the object must carry a
            // Renderer.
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
                            Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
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
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }

                if (!_renderer)
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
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
                        Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BleuInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal index goes through int.Parse, so text that is not a number, or that
                // overflows an int, throws and is reported as a format error.
                try
                {
                    _materialNum.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] + "，请重新填写参数！");
                    return false;
                }
            }

            // The index must fall inside the renderer's materials. With two materials only 0 and 1
            // pass, and 2 fails because 2 > 2 - 1. The check also runs when a material variable is
            // chosen, because the renderer is always resolved first.
            if (_materialNum.Value < 0 || _materialNum.Value > _renderer.materials.Length - 1)
            {
                Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误，index超出materials数组长度范围，： " + para_array[1] + "，请重新填写参数！");
                return false;
            }

            // The comparison ignores case, so "None" and "NULL" also choose the renderer's own
            // material; any other text without an asterisk is rejected.
            if(para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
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
                        Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Material类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[2] + "，请重新填写参数！");
                return false;
            }

            // The property check has to follow parameters 1 and 2, because HasProperty reads the
            // index and the source flag they set.
            _propertiesName = para_array[3];
            if (!HasProperty())
            {
                Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + _propertiesName + "，目标物体材质球的shader不包含该属性！");
                return false;
            }

            // X and Y each take either a BlueFloat variable reference or a literal parsed with
            // float.Parse.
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
                        Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _xFloat.Value = float.Parse(para_array[4]);
                }
                catch
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[4] + "，请重新填写参数！");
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
                        Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[5] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _yFloat.Value = float.Parse(para_array[5]);
                }
                catch
                {
                    Debug.LogError("SET_TEXTURE_OFFSET|设置纹理偏移量 响应传入参数格式错误： " + para_array[5] + "，请重新填写参数！");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the property on the same material that OnUpdate will write to: the renderer's
        /// material at the index, or the material variable's value.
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
        /// Re-reads the state variable with the same bool and int mapping as Init but writes
        /// nothing; a change shows only at the next OnUpdate.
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
        /// Writes the offset on every call while switched on, building the vector from the current
        /// X and Y values; for example X 0.5 and Y 0 shift the texture by half a tile along U.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                if (_isgameObjMaterial)
                {
                    // Going through Renderer.materials gives this renderer its own material
                    // instances, so the offset does not change the shared material asset.
                    _renderer.materials[_materialNum.Value].SetTextureOffset(_propertiesName, new Vector2(_xFloat.Value, _yFloat.Value));
                }
                else
                {
                    _blueMaterial.Value.SetTextureOffset(_propertiesName, new Vector2(_xFloat.Value, _yFloat.Value));
                }
            }
        }
    }
}
