/*
 * Replaces the whole material array of an object's Renderer with the array held by a shared
 * BlueMaterials variable. ParaParser resolves the renderer from a name or an asterisk-named shared
 * variable, reads a shared-or-instance flag, and keeps a reference to the BlueMaterials variable.
 * Init and Active turn a bool or int state into _switch. OnUpdate assigns the array to
 * sharedMaterials or materials while the switch is on, and Init applies it immediately when the
 * switch starts on.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

/// <summary>
/// 设置材质球数组颜色响应，传入参数为材质（LOC）、是否为共享材质（BOOL）、材质颜色（COLORS）
/// </summary>
namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_MATERIALS : BlueActionBehaviour
    {
        /// <summary>
        /// On when the state is bool true or a nonzero int.
        /// </summary>
        private bool _switch = false;
        private Renderer _renderer;
        private bool _isSharedMaterial;
        /// <summary>
        /// Replaced by the shared variable in ParaParser; OnUpdate reads its Value on each call, so
        /// it picks up whatever array the variable holds then.
        /// </summary>
        private BlueMaterials _blueMaterials = new BlueMaterials();

        public Blue_Action_SET_MATERIALS()
        {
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
                // As in the single-material action, 0 means off and any other int, positive or
                // negative, means on.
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

            // Applying here lets an initially-on state take effect before the first OnUpdate.
            if (_switch == true)
            {
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            //参数个数不正确则报错
            if (para_array.Length != 3)
            {
                Debug.LogError("SET_MATERIALS|设置材质球数组 响应参数个数错误，应该为3个参数！");
                return false;
            }

            //设置第一个参数GameObject
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _renderer = ((BlueGameObject)blueVar).Value.GetComponent<Renderer>();
                        if (!_renderer)
                        {
                            Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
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
                    Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }

                if (!_renderer)
                {
                    Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Renderer组件！");
                    return false;
                }
            }

            //设置是否为共享材质
            if (para_array[1].ToLower() == "true")
            {
                _isSharedMaterial = true;
            }
            else
            {
                _isSharedMaterial = false;
            }

            //设置材质球数组
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    // Only an exact BlueMaterials runtime type is accepted.
                    if (blueVar.GetType() == typeof(BlueMaterials))
                    {
                        _blueMaterials = (BlueMaterials)blueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Material类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_MATERIALS|设置材质球数组 响应传入参数格式错误： " + para_array[2] + "，应为BlueMaterials变量，请检查填入数据！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Active only refreshes _switch; the assignment itself happens in OnUpdate.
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
                // The flag from the second parameter picks between the renderer's shared array and
                // its per-renderer instances.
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
