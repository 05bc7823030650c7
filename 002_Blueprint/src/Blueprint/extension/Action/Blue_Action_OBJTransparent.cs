/*
 * Fades a scene object by setting the alpha of every material on its Renderer, or restores it to
 * opaque. ParaParser resolves the target, from a name or a shared variable after an asterisk, and
 * records each material's current shader. It then reads the transparency from a float literal or a
 * shared BlueFloat. Active reads the boolean state. When on, alpha values below 0.99 switch each
 * material to the "Transparent/Diffuse" shader, while higher values and the off state force alpha
 * to 1 and put the recorded shaders back.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

/// <summary>
/// 物体透明
/// </summary>
namespace Blueprint.extension.Action
{
    public class Blue_Action_OBJTransparent : BlueActionBehaviour
    {
        private bool _switch = false;
        private BlueGameObject _targetObj = new BlueGameObject();
        private BlueFloat _transparentValue = new BlueFloat();
        /// <summary>
        /// Scratch copy of one material's color, reused for each slot inside Active.
        /// </summary>
        private Color _tmpColor;
        /// <summary>
        /// Shader of each material slot at parse time, indexed like the renderer's materials array;
        /// Active restores from it by the same index, so the slot count must not change between
        /// parsing and activation.
        /// </summary>
        private List<Shader> _tmpShaderList;

        public Blue_Action_OBJTransparent()
        {
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch == true)
            {
                // Each material's color is copied, its alpha is replaced, and the result is
                // written back with SetColor on the "_Color" property.
                for (int i = 0; i < _targetObj.Value.GetComponent<Renderer>().materials.Length; i++)
                {
                    _tmpColor = _targetObj.Value.GetComponent<Renderer>().materials[i].color;
                    _tmpColor.a = _transparentValue.Value;
                    // For example, a transparency of 0.5 gives alpha 0.5, below 0.99, so the slot
                    // is switched to the transparent shader with that alpha.
                    if (_tmpColor.a < 0.99)
                    {
                        _targetObj.Value.GetComponent<Renderer>().materials[i].shader = Shader.Find("Transparent/Diffuse");
                        _targetObj.Value.GetComponent<Renderer>().materials[i].SetColor("_Color", _tmpColor);
                    }
                    else
                    {
                        // Values of 0.99 and above count as opaque; e.g. 0.995 is written as alpha
                        // 1 and the recorded shader comes back.
                        _tmpColor.a = 1;
                        _targetObj.Value.GetComponent<Renderer>().materials[i].SetColor("_Color", _tmpColor);
                        _targetObj.Value.GetComponent<Renderer>().materials[i].shader = _tmpShaderList[i];
                    }
                }
            }
            else
            {
                // When off, every slot returns to alpha 1 and its recorded shader, whatever
                // transparency was parsed.
                for (int i = 0; i < _targetObj.Value.GetComponent<Renderer>().materials.Length; i++)
                {
                    _tmpColor = _targetObj.Value.GetComponent<Renderer>().materials[i].color;
                    _tmpColor.a = 1;
                    _targetObj.Value.GetComponent<Renderer>().materials[i].SetColor("_Color", _tmpColor);
                    _targetObj.Value.GetComponent<Renderer>().materials[i].shader = _tmpShaderList[i];
                }
            }
        }
        public override bool ParaParser(string[] para_array)
        {
            // Two parameters: the target object and the transparency value.
            if (para_array.Length != 2)
            {
                Debug.LogError("OBJ_Transparent|物体透明 响应参数个数错误，应该为2个参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _targetObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (_targetObj.Value == null)
                        {
                            Debug.LogError("OBJ_Transparent|物体透明  响应中，物体" + para_array[0].Substring(1) + "不存在！");
                            return false;
                        }
                    }
                    catch
                    {
                        Debug.LogError("OBJ_Transparent|物体透明  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJ_Transparent|物体透明  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _targetObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_targetObj.Value == null)
            {
                Debug.LogError("OBJ_Transparent|物体透明  响应中，物体" + para_array[0] + "不存在！");
                return false;
            }

            if (_targetObj.Value.GetComponent<Renderer>() == null)
            {
                Debug.LogError("OBJ_Transparent|物体透明  响应中，物体" + para_array[0] + "没有Renderer组件！");
                return false;
            }

            // The shaders are recorded only after the target is known to exist, and they are
            // whatever the materials use at the moment of parsing.
            _tmpShaderList = new List<Shader>();
            for (int i = 0; i < _targetObj.Value.GetComponent<Renderer>().materials.Length; i++)
            {
                _tmpShaderList.Add(_targetObj.Value.GetComponent<Renderer>().materials[i].shader);
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _transparentValue = (BlueFloat)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("OBJ_Transparent|物体透明  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJ_Transparent|物体透明  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // The literal is read with a dot decimal whatever the machine's culture, and any
                    // parse failure is caught and reported as a non-float parameter.
                    _transparentValue.Value = float.Parse(para_array[1], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    Debug.LogError("OBJ_Transparent|物体透明  响应传入参数格式错误： " + para_array[1] + "，该变量不是Float类型！");
                    return false;
                }
            }
            return true;
        }
    }

}
