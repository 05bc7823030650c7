/*
 * Writes one float property of a material on every update while this action's switch is on.
 * ParaParser runs first and resolves the five parameters, each literal text or a "*name" reference
 * to a BlueVarManager variable, into a Renderer, a material index, an optional shared
 * BlueMaterial, a property name and a BlueFloat, returning false at the first invalid one. Init
 * and Active derive _switch from the bool or int state variable, and Init calls OnUpdate at once
 * if the switch starts on. OnUpdate sets the float either on the renderer's material at the index
 * or on the shared material.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;


namespace Blueprint.extension.Action
{
    /// <summary>
    /// 设置材质浮点数
    /// </summary>
    public class Blue_Action_SET_MATERIAL_FLOAT : BlueActionBehaviour
    {
        /// <summary>
        /// Gate for OnUpdate. It is false until Init reads the state variable, then refreshed by
        /// each Active.
        /// </summary>
        private bool _switch;

        /// <summary>
        /// Source of the target material when parameter 3 is none or null. It also bounds the index
        /// check for every parameter-3 choice.
        /// </summary>
        private Renderer _renderer;
        /// <summary>
        /// Holds a literal index in this instance of its own, or is swapped for a referenced
        /// BlueInt variable so that the index follows that variable.
        /// </summary>
        private BlueInt _materialNum = new BlueInt();
        private string _propertiesName;// 属性名称
        /// <summary>
        /// Value to write. A literal fills this instance, while a "*name" BlueFloat variable
        /// replaces it and is read afresh on each OnUpdate.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// Material object shared through a BlueMaterial variable. Setting a float on it affects
        /// every renderer that uses that Material.
        /// </summary>
        private BlueMaterial _blueMaterial= new BlueMaterial();
        /// <summary>
        /// Chooses between the renderer's material (true) and _blueMaterial (false); only parameter
        /// 3 sets it.
        /// </summary>
        private bool _isgameObjMaterial;

        public Blue_Action_SET_MATERIAL_FLOAT()
        {
            // The constructor lists int and bool, the two state variable types that Init and
            // Active can read as an on/off switch.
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
                // An int state counts as on for any non-zero value, so 5 or -1 switch on and 0
                // switches off.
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

            // Starting in the on state applies the float immediately, rather than leaving the
            // material unchanged until the first update.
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
            // The parameter order is fixed: object, material index, shared material or none,
            // property name, float value.
            if (para_array.Length != 5)
            {
                Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应参数个数错误，应该为5个参数！");
                return false;
            }
            //参数1
            if (para_array[0].StartsWith("*"))
            {
                //是变量
                //判断是否存在该变量
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    // A first parameter of "*Cube" names the variable "Cube". It must be exactly a
                    // BlueGameObject whose object has a Renderer; otherwise parsing stops.
                    var blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _renderer = ((BlueGameObject) blueVar).Value.GetComponent<Renderer>();
                        if (!_renderer)
                        {
                            Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //常量
                //去当前场景搜寻该物体，并赋值
                var go = GameObjectTools.FindGameObject(para_array[0]);

                // The object is looked up by its literal name, and an object without a Renderer is
                // rejected by the check that follows.
                if (go)
                {
                    _renderer = go.GetComponent<Renderer>();
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_renderer)
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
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
                        // Keeping the BlueInt reference lets the material index change later
                        // through that variable.
                        _materialNum = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BleuInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //常量
                try
                {
                    // Only a whole number parses: "1" gives 1, while "1.5", an empty string or an
                    // out-of-range value throws, and the catch turns that into a failed parse.
                    _materialNum.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] + "，请重新填写参数！");
                    return false;
                }
            }
            // With 2 materials the allowed indices are 0 and 1. This check must come before
            // HasProperty, which indexes materials with this value.
            if (_materialNum.Value < 0 || _materialNum.Value > _renderer.materials.Length - 1)
            {
                Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误，index超出materials数组长度范围，： " + para_array[1] + "，请重新填写参数！");
                return false;
            }

            //参数3
            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                // none or null, compared in lower case, keeps the renderer's own material as the
                // target.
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
                            // A reference to an exact BlueMaterial variable switches the target to
                            // that shared material; any literal other than none or null fails.
                            _blueMaterial = (BlueMaterial)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                            _isgameObjMaterial = false;
                        }
                        else
                        {
                            Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Material类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[2] + "，请重新填写参数！");
                    return false;
                }
            }

            //参数4，常量输入
            _propertiesName = para_array[3];
            // The property name is taken as written, with no case normalisation, so it must match
            // the shader's name exactly. HasProperty needs parameters 1 to 3 to be resolved
            // already.
            if (!HasProperty())
            {
                Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + _propertiesName + "，目标物体材质球的shader不包含该属性！");
                return false;
            }
           
            //参数5，浮点数
            if (para_array[4].StartsWith("*"))
            {
                //是变量
                //判断是否存在该变量
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    var blueVar = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        // The BlueFloat variable is shared, so later changes to its Value reach
                        // the material on the next OnUpdate.
                        _blueFloat = (BlueFloat)BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                //常量输入
                try
                {
                    // float.Parse follows the current culture's number format. Text it cannot
                    // read, such as "abc", throws and is reported as a bad parameter.
                    _blueFloat.Value = float.Parse(para_array[4]);
                }
                catch
                {
                    Debug.LogError("SET_MATERIAL_FLOAT|设置材质球浮点数 响应传入参数格式错误： " + para_array[4] + "，请重新填写参数！");
                    return false;
                }
            }
           
            return true;
        }
        /// <summary>
        /// Looks up _propertiesName on whichever material the action will write: the renderer's
        /// material at _materialNum, or the shared _blueMaterial.Value.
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
                if (_blueMaterial.Value.HasProperty(_propertiesName))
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
                // Activation only refreshes _switch from the state variable; the float is written
                // by the next OnUpdate, not here.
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
            // Writes on every call while on, so changed BlueFloat or BlueInt variables take effect
            // at once. While off, it leaves the material as it is.
            if (_switch)
            {
                if (_isgameObjMaterial)
                {
                    _renderer.materials[_materialNum.Value].SetFloat(_propertiesName, _blueFloat.Value);
                }
                else
                {
                    _blueMaterial.Value.SetFloat(_propertiesName, _blueFloat.Value);
                }
            }
        }
    }
}
