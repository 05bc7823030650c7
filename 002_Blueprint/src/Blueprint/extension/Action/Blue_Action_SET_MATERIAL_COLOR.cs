/*
 * Sets one colour property on a material on every update while the action's switch is on.
 * ParaParser must run first: it resolves the five parameters, each either literal text or a
 * "*name" reference to a BlueVarManager variable, into a Renderer, a material index, an optional
 * shared BlueMaterial, a property name and a BlueColor, and it rejects the whole action at the
 * first bad one. Init and Active turn the bool or int state variable into _switch, and Init also
 * applies the colour at once when the switch starts on. OnUpdate then writes the colour into
 * either the renderer's material at the index or the shared material's Value.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 设置材质球颜色
    /// </summary>
    public class Blue_Action_SET_MATERIAL_COLOR : BlueActionBehaviour
    {
        /// <summary>
        /// On/off flag read by OnUpdate. Only Init and Active set it, from the state variable, and
        /// it stays false until then.
        /// </summary>
        private bool _switch;

        /// <summary>
        /// Renderer whose materials array is the target when parameter 3 is none or null.
        /// ParaParser also uses it for the index range check, whichever parameter 3 is chosen.
        /// </summary>
        private Renderer _renderer;
        /// <summary>
        /// Material index. A literal index is written into this private instance, while a "*name"
        /// parameter replaces it with the shared BlueInt, so OnUpdate reads that variable's current
        /// Value on each call.
        /// </summary>
        private BlueInt _materialNum = new BlueInt();
        /// <summary>
        /// Shader property name passed to HasProperty and SetColor. Unity matches these names
        /// case-sensitively, which is why ParaParser rewrites the four known names.
        /// </summary>
        private string _propertiesName;//属性名称
        /// <summary>
        /// Colour to apply. A literal fills this instance; a variable reference shares that
        /// variable, so later changes to it show up in the next OnUpdate.
        /// </summary>
        private BlueColor _blueColor = new BlueColor();
        /// <summary>
        /// Shared material, used when parameter 3 names a BlueMaterial variable. Writing to it
        /// changes that Material object itself, so every renderer that uses it sees the new colour.
        /// </summary>
        private BlueMaterial _blueMaterial = new BlueMaterial();
        /// <summary>
        /// True when the renderer's own material at _materialNum is the target, false when
        /// _blueMaterial is; parameter 3 decides which.
        /// </summary>
        private bool _isgameObjMaterial;

        public Blue_Action_SET_MATERIAL_COLOR()
        {
            // Int and bool are the only state variable types that Init and Active turn into the
            // switch.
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
                // A bool state variable is used as the switch directly.
                _switch = (bool) StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int))
            {
                var i = (int) StateVar.GetValue();
                // Any non-zero int turns the switch on, for example 1 or -2; only 0 turns it off.
                if (i == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            // Applies the colour once, straight away, when the action starts switched on, rather
            // than waiting for the first frame update.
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
            // Exactly five parameters are needed, in this order: target object, material index,
            // shared material or none, property name, colour. Any other count fails before
            // anything is read.
            if (para_array.Length != 5)
            {
                Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应参数个数错误，应该为5个参数！");
                return false;
            }
            //参数1
            if (para_array[0].StartsWith("*"))
            {
                //是变量
                //判断是否存在该变量
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    // A leading * marks a variable reference, so "*Door" is looked up as "Door".
                    // The variable must be exactly a BlueGameObject, because GetType is compared
                    // for equality, and its object must carry a Renderer.
                    var blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _renderer = ((BlueGameObject) blueVar).Value.GetComponent<Renderer>();
                        if (!_renderer)
                        {
                            Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //常量
                //去当前场景搜寻该物体，并赋值
                GameObject go = GameObjectTools.FindGameObject(para_array[0]);

                // A literal is taken as an object name for GameObjectTools.FindGameObject. Unity's
                // bool conversion of go treats both a missing object and a destroyed one as false.
                if (go)
                {
                    _renderer = go.GetComponent<Renderer>();
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_renderer)
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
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
                        // Storing the variable itself, not its current number, keeps the index
                        // tied to that variable after parsing.
                        _materialNum = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BleuInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //常量
                try
                {
                    // int.Parse accepts only whole numbers: "2" gives 2, while "2.0", "two" or a
                    // value beyond int range throws, and the catch fails the action.
                    _materialNum.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] + "，请重新填写参数！");
                    return false;
                }
            }
            // Valid indices run from 0 to materials.Length - 1, so with 3 materials 0 to 2 pass
            // and 3 fails. This check runs for every parameter-3 choice and must come before
            // HasProperty, which indexes the array.
            if (_materialNum.Value < 0 || _materialNum.Value > _renderer.materials.Length -1)
            {
                Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误，index超出materials数组长度范围，： " + para_array[1] + "，请重新填写参数！");
                return false;
            }

            //参数3
            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                // none or null, in any letter case, keeps the target on the renderer's own
                // material at the checked index.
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
                            // Only a "*name" reference to an exact BlueMaterial variable selects a
                            // shared material; any literal other than none or null is rejected
                            // below.
                            _blueMaterial = (BlueMaterial)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                            _isgameObjMaterial = false;
                        }
                        else
                        {
                            Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应： " + para_array[2] + "，该BlueVar变量不是Material类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[2] + "，请重新填写参数！");
                    return false;
                }
            }

            //参数4，常量输入
            if (para_array[3].ToLower() == "_color")
            {
                // The four known names are matched ignoring case and rewritten with the casing
                // that HasProperty and SetColor need, so "_COLOR" becomes "_Color".
                _propertiesName = "_Color";
            }
            else if (para_array[3].ToLower() == "_speccolor")
            {
                _propertiesName = "_SpecColor";
            }
            else if (para_array[3].ToLower() == "_emission")
            {
                _propertiesName = "_Emission";
            }
            else if (para_array[3].ToLower() == "_reflectcolor")
            {
                _propertiesName = "_ReflectColor";
            }
            else
            {
                // Any other name is used exactly as written, so its case must already match the
                // shader.
                _propertiesName = para_array[3];
            }
            // Runs only after parameters 1 to 3 are settled, because HasProperty reads
            // _isgameObjMaterial, _renderer and _materialNum.
            if (!HasProperty())
            {
                Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误，“_Color”表示Main Color颜色，" +
                               "“_SpecColor”表示Specular或Vertexlit Shader的Specular Color颜色，" +
                               "“_Emission”表示Vertexlit Shader的Emissive颜色，" +
                               "“_ReflectColor”表示Reflective Shader的Reflection Color颜色，当前为： " + para_array[3] + "，请重新填写参数！");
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
                    if (blueVar.GetType() == typeof(BlueColor))
                    {
                        // A BlueColor variable is shared rather than copied into _blueColor, so
                        // OnUpdate applies whatever colour it holds at that moment.
                        _blueColor = (BlueColor)blueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置材质球颜色 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //常量输入
                var isParse = true;
                // isParse starts true, and the converted colour is kept only if ColorConversion
                // leaves it true.
                _blueColor.Value = Motion_Compute.ColorConversion(para_array[4], ref isParse);
                if (!isParse)
                {
                    Debug.LogError("SET_MATERIAL_COLOR|设置颜色 传入参数格式错误 响应： " + para_array[4] + "，请检查相关变量！");
                    return false;
                }                
            }

            // Reaching this line means all five parameters resolved, so every field OnUpdate reads
            // has been set.
            return true;
        }
        /// <summary>
        /// Checks the material the action will write for _propertiesName: the renderer's material
        /// at _materialNum when _isgameObjMaterial is true, otherwise _blueMaterial.Value. It
        /// returns false when that shader lacks the property.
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
                // Re-reads the state variable on each activation. Unlike Init, it does not apply
                // the colour here and leaves that to the next OnUpdate.
                _switch = (bool) StateVar.GetValue();
            }
            //Int
            if (StateVar.ExpType == typeof (int))
            {
                // Same int rule as Init: 0 is off, and any other value is on.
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
            // Does nothing while the switch is off. While it is on, it writes the colour again on
            // every call, so a changed shared colour or index variable takes effect on the next
            // frame.
            if (_switch)
            {
                if (_isgameObjMaterial)
                {
                    _renderer.materials[_materialNum.Value].SetColor(_propertiesName, _blueColor.Value);
                }
                else
                {
                    _blueMaterial.Value.SetColor(_propertiesName, _blueColor.Value);
                }
            }
        }
    }
}
