/*
 * Assigns a texture to one property of a material on every update while this action's switch is
 * on. ParaParser must succeed first; it turns five parameters, literal text or "*name" references
 * into BlueVarManager, into a Renderer, a material index, an optional shared BlueMaterial, a
 * property name and a BlueTexture, returning false at the first invalid one. The texture comes
 * either from a Resources path loaded once during parsing, or from a shared BlueTexture variable.
 * Init and Active set _switch from a bool or int state variable, with Init applying the texture at
 * once when on, and OnUpdate calls SetTexture on the chosen material.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 设置材质球贴图
    /// </summary>
    public class Blue_Action_SET_MATERIAL_TEXTURE : BlueActionBehaviour
    {
        /// <summary>
        /// Read by OnUpdate; only Init and Active assign it, from the state variable.
        /// </summary>
        private bool _switch;

        /// <summary>
        /// Renderer that provides the per-object target material and the array length used to
        /// range-check the index.
        /// </summary>
        private Renderer _renderer;
        /// <summary>
        /// Literal indices are stored in this instance of its own. A "*name" parameter replaces it
        /// with the named BlueInt, whose Value is then read on every update.
        /// </summary>
        private BlueInt _materialNum= new BlueInt();
        private string _propertiesName;//属性名称
        /// <summary>
        /// Texture to assign. Path inputs are loaded into this instance once, at parse time; a
        /// BlueTexture variable instead replaces it and stays linked to that variable.
        /// </summary>
        private BlueTexture _texture = new BlueTexture();
        /// <summary>
        /// Shared Material from a BlueMaterial variable. Assigning a texture to it changes it for
        /// all renderers that use it.
        /// </summary>
        private BlueMaterial _blueMaterial = new BlueMaterial();
        /// <summary>
        /// True targets the renderer's material at _materialNum, false targets _blueMaterial;
        /// parameter 3 sets it.
        /// </summary>
        private bool _isgameObjMaterial;

        public Blue_Action_SET_MATERIAL_TEXTURE()
        {
            // Int and bool match the two state variable types that Init and Active convert into
            // _switch.
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// 行为的初始化
        /// 在行为实例化之后会被调用
        /// </summary>
        /// <param name="state_variable">该行为对应的状态变量</param>
        public override void Init(StateVariable state_variable)
        {
            //保存状态变量的值
            if (StateVar.ExpType == typeof (bool))
            {
                _switch = (bool) StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int))
            {
                // For an int state, 0 means off and anything else, for example 2, means on.
                var i = (int) StateVar.GetValue();
                if (i == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            // Applies the texture immediately when the action begins switched on.
            if (_switch)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// 解析参数
        /// </summary>
        /// <param name="para_array">参数</param>
        /// <returns>参数是否合法</returns>
        public override bool ParaParser(string[] para_array)
        {
            // Five parameters are required: object, material index, shared material or none,
            // property name, texture source.
            if (para_array.Length != 5)
            {
                Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应参数个数错误，应该为5个参数！");
                return false;
            }
            //参数1
            if (para_array[0].StartsWith("*"))
            {
                //是变量
                //判断是否存在该变量
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    // The text after * is the variable name, so "*Wall" gives "Wall". The variable
                    // must be exactly a BlueGameObject, and its object must have a Renderer.
                    var blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _renderer = ((BlueGameObject) blueVar).Value.GetComponent<Renderer>();
                        if (!_renderer)
                        {
                            Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //常量
                //去当前场景搜寻该物体，并赋值
                var go = GameObjectTools.FindGameObject(para_array[0]);

                // A literal first parameter is an object name searched for in the scene; either a
                // missing object or a missing Renderer ends parsing.
                if (go)
                {
                    _renderer = go.GetComponent<Renderer>();
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_renderer)
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                    return false;
                }
            }

            //参数2
            if (para_array[1].StartsWith("*"))
            {
                //是变量
                //判断是否存在该变量
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        // The variable itself is kept, so the index used by OnUpdate follows later
                        // changes to it.
                        _materialNum = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BleuInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //常量
                try
                {
                    // int.Parse accepts only whole numbers such as "0"; anything else throws, and
                    // the catch reports it.
                    _materialNum.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] + "，请重新填写参数！");
                    return false;
                }
            }
            // The index must lie between 0 and materials.Length - 1, so for a single material only
            // 0 passes. HasProperty below relies on this bound.
            if (_materialNum.Value < 0 || _materialNum.Value > _renderer.materials.Length - 1)
            {
                Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误，index超出materials数组长度范围，： " + para_array[1] + "，请重新填写参数！");
                return false;
            }

            //参数3
            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                // none or null, in any letter case, selects the renderer's own material.
                _isgameObjMaterial = true;
            }
            else
            {
                if (para_array[2].StartsWith("*"))
                {
                    //是变量
                    //判断是否存在该变量
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        var blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        if (blueVar.GetType() == typeof(BlueMaterial))
                        {
                            // A reference to an exact BlueMaterial variable selects that shared
                            // material; other literal text fails.
                            _blueMaterial = (BlueMaterial)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                            _isgameObjMaterial = false;
                        }
                        else
                        {
                            Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Material类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[2] + "，请重新填写参数！");
                    return false;
                }
            }

            //参数4，常量输入
            _propertiesName = para_array[3];
            // The name is passed through unchanged, so its case must match the shader. This check
            // needs _isgameObjMaterial, _renderer and _materialNum from the earlier parameters.
            if (!HasProperty())
            {
                Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + _propertiesName + "，目标物体材质球的shader不包含该属性！");
                return false;
            }
           
            //参数5
            if (para_array[4].StartsWith("*"))
            {
                //是变量
                //判断是否存在该变量
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    var blueVar = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (blueVar.GetType() == typeof(BlueString))
                    {
                        // A BlueString variable is read once, here, as a Resources path, so the
                        // loaded texture stays fixed even if the string changes later.
                        // Resources.Load returns null when nothing is found at that path, which
                        // fails the parse.
                        _texture.Value = (Texture)Resources.Load(((BlueString)blueVar).Value);
                        if (_texture.Value == null)
                        {
                            Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数路径值错误或者该路径下不存在该texture： " + para_array[4] + "，请重新填写参数！");
                            return false;
                        }
                    }
                    else if (blueVar.GetType() == typeof(BlueTexture))
                    {
                        // A BlueTexture variable is shared, so later changes to it reach OnUpdate,
                        // but it must already hold a texture at parse time.
                        _texture = (BlueTexture)blueVar;
                        if (_texture.Value == null)
                        {
                            Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数没有值： " + para_array[4] + "，请重新填写参数！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueString或者BlueTexture类型！");
                        return false;
                    }
                   
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                //常量输入
                _texture.Value = (Texture)Resources.Load(para_array[4]);
                if (_texture.Value == null)
                {
                    Debug.LogError("SET_MATERIAL_TEXTURE|设置材质球贴图 响应传入路径格式错误或者该路径下不存在该texture： " + para_array[4] + "，请重新填写参数！");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Reports whether the material the action will write, the renderer's material at
        /// _materialNum or _blueMaterial.Value, has a property named _propertiesName.
        /// </summary>
        private bool HasProperty()
        {
            if (_isgameObjMaterial)
            {
                if (_renderer.materials[_materialNum.Value].HasProperty(_propertiesName))
                {
                    return true;
                }
            }
            else
            {
                if (_blueMaterial.Value != null && _blueMaterial.Value.HasProperty(_propertiesName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 当所在状态变量激活时的操作
        /// 赋状态变量的值
        /// </summary>
        public override void Active()
        {
            //Bool
            if (StateVar.ExpType == typeof (bool))
            {
                // Each activation only refreshes _switch; the texture is applied on the next
                // OnUpdate.
                _switch = (bool) StateVar.GetValue();
            }
            //Int
            if (StateVar.ExpType == typeof (int))
            {
                var i = (int) StateVar.GetValue();
                if (i == 0)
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
        /// 帧更新时的操作
        /// </summary>
        public override void OnUpdate()
        {
            // While on, SetTexture is repeated on every call with the current index and texture.
            // While off, the material keeps whatever texture it last received.
            if (_switch)
            {
                if (_isgameObjMaterial)
                {
                    var materials = _renderer.materials;
                    if (_materialNum.Value >= 0 && _materialNum.Value < materials.Length)
                    {
                        materials[_materialNum.Value].SetTexture(_propertiesName, _texture.Value);
                    }
                }
                else
                {
                    _blueMaterial.Value.SetTexture(_propertiesName, _texture.Value);
                }
            }
        }
    }
}
