/*
 * Replaces one material slot on an object's Renderer with a material from a shared variable.
 * ParaParser resolves the renderer, the slot index, a shared-or-instance flag and the material. It
 * then builds the full replacement array at once: the renderer's current materials with the chosen
 * slot swapped. Init and Active turn a bool or int state into _switch. OnUpdate assigns the
 * prepared array to sharedMaterials or materials while the switch is on, and Init does so at once
 * if the switch starts on.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

/// <summary>
/// 设置材质球颜色响应，传入参数为材质（LOC）、材质索引（INT）、是否为共享材质（BOOL）、材质颜色（COLOR）
/// </summary>
namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_MATERIAL : BlueActionBehaviour
    {
        /// <summary>
        /// True when the state is bool true or any nonzero int.
        /// </summary>
        private bool _switch = false;
        private Renderer _renderer;
        /// <summary>
        /// Zero-based slot to replace; either a local holder set from text or the shared BlueInt
        /// itself.
        /// </summary>
        private BlueInt _materialNum = new BlueInt();
        /// <summary>
        /// Chosen by the third parameter; picks whether OnUpdate writes sharedMaterials or
        /// materials.
        /// </summary>
        private bool _isSharedMaterial;
        /// <summary>
        /// Complete material array prepared in ParaParser; OnUpdate only assigns it.
        /// </summary>
        private BlueMaterials _blueMaterials = new BlueMaterials();

        public Blue_Action_SET_MATERIAL()
        {
            // Both int and bool state types are registered, and Init and Active read either one.
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // An int state maps to on or off by comparison with zero, e.g. 0 is off while 3 or
                // -1 are on.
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

            // Applying the swap here means an initially-on state takes effect without waiting for
            // the first OnUpdate.
            if (_switch == true)
            {
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            //参数个数不正确则报错
            if (para_array.Length != 4)
            {
                Debug.LogError("SET_MATERIAL|设置材质球 响应参数个数错误，应该为4个参数！");
                return false;
            }

            //设置第一个参数GameObject
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The object must be exactly a BlueGameObject and must carry a Renderer;
                    // either failure logs and returns false.
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _renderer = ((BlueGameObject)blueVar).Value.GetComponent<Renderer>();
                        if (!_renderer)
                        {
                            Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject gameObject = GameObjectTools.FindGameObject(para_array[0]);
                if (gameObject)
                {
                    _renderer = gameObject.GetComponent<Renderer>();
                }
                else
                {
                    Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }

                if (!_renderer)
                {
                    Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                    return false;
                }
            }

            //设置材质球索引
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _materialNum = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BleuInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _materialNum.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] + "，请重新填写参数！");
                    return false;
                }
            }

            //判断索引是否超出数组长度范围
            if (_materialNum.Value < 0 || _materialNum.Value > _renderer.materials.Length - 1)
            {
                Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误，index超出materials数组长度范围，" + "： " + para_array[1] + "，请重新填写参数！");
                return false;
            }

            //设置是否为共享材质
            if (para_array[2].ToLower() == "true")
            {
                _isSharedMaterial = true;
            }
            else
            {
                _isSharedMaterial = false;
            }

            //设置材质球集合
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    BlueMaterial blueMaterial = new BlueMaterial();
                    if (blueVar.GetType() == typeof(BlueMaterial))
                    {
                        blueMaterial = (BlueMaterial)blueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Material类型！");
                        return false;
                    }

                    // The copy keeps every other slot as it is now and puts the new material in
                    // the chosen one, e.g. index 1 of [A, B, C] gives [A, M, C].
                    Material[] tmpMaterials = new Material[_renderer.materials.Length];
                    for (int i = 0; i < _renderer.materials.Length; i++)
                    {
                        if (i != _materialNum.Value)
                        {
                            tmpMaterials[i] = _renderer.materials[i];
                        }
                        else
                        {
                            // The shared material's Value is read here, once, so later changes to
                            // that variable do not reach the prepared array.
                            tmpMaterials[i] = blueMaterial.Value;
                        }
                    }
                    _blueMaterials.Value = tmpMaterials;
                }
                else
                {
                    Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_MATERIAL|设置材质球 响应传入参数格式错误： " + para_array[3] + "，应为BlueMaterial变量，请检查填入数据！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Active only updates _switch from the state; the materials are actually assigned in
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
        /// 在响应点活跃一次后的每一帧执行的代码
        /// </summary>
        public override void OnUpdate()
        {
            //判断开关状态    
            if (_switch == true)
            {
                // sharedMaterials sets the renderer's shared material array, while materials
                // assigns this renderer's own instances.
                if (_isSharedMaterial)
                {
                    _renderer.sharedMaterials = _blueMaterials.Value;
                }
                else
                {
                    _renderer.materials = _blueMaterials.Value;
                }
            }
        }
    }

}
