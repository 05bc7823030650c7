/*
 * Sets a camera's view size from a float, given either as a literal or as a registered BlueFloat
 * named after "*". ParaParser resolves the camera and the size. Init and Active only derive the
 * on/off switch from StateVar. OnUpdate, an override of the base behaviour, writes the value each
 * time it runs while the switch is on, and Init also calls it once. Because the write repeats on
 * every OnUpdate, changes to a bound variable keep reaching the camera until the trigger turns
 * off.
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using System;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_SET_CAMERA_SIZE : BlueActionBehaviour
    {
        private bool _switch;
        private Camera _camera;
        /// <summary>
        /// Holder for a literal size. The whole field is replaced when a "*" variable is bound.
        /// </summary>
        private BlueFloat _cameraSize = new BlueFloat();

        public Blue_Action_SET_CAMERA_SIZE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Applies the same switch rule as Active. When on with a camera, it calls OnUpdate so the
        /// size takes effect at setup rather than waiting for the first update.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            if (_switch && _camera)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Expects exactly two parameters: the camera object's name and the size.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_CAMERA_SIZE|设置相机视窗 响应参数个数错误，应该为2个参数！");
                return false;
            }

            GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
            if (obj)
            {
                _camera = obj.GetComponent<Camera>();
                if (_camera == null)
                {
                    Debug.LogError("SET_CAMERA_SIZE|设置相机视窗 响应中，" + para_array[0] + "，该物体没有Camera相机组件，请查看填写是否正确！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_CAMERA_SIZE|设置相机视窗 响应中，" + para_array[0] + "，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                //传入BlueVar
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar v = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // Uses an exact type match, so a variable of another type is rejected even if
                    // it holds a number.
                    if (v.GetType() == typeof(BlueFloat))
                    {
                        _cameraSize = (BlueFloat)v;
                    }
                    else
                    {
                        Debug.LogError("SET_CAMERA_SIZE|设置相机视窗 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_CAMERA_SIZE|设置相机视窗 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //传入直接的数值
                try
                {
                    // float.Parse accepts integer text such as "5" as well as "5.5". It reads the
                    // text using the current culture's number format, and any failure is logged
                    // and returns false.
                    _cameraSize.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_CAMERA_SIZE|设置相机视窗 响应传入参数格式错误，需要为int、float、double类型参数，当前为： " + para_array[1] + "，不符合要求！");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike Init, this does not write the size. The change appears on the next OnUpdate.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate()
        {
            if (_switch && _camera)
            {
                // The same number means different things depending on the camera. For an
                // orthographic camera it is half the view height in world units, so 5 gives a
                // 10-unit-tall view. For a perspective camera it is the vertical field of view in
                // degrees, so 5 gives a very narrow 5° view.
                if (_camera.orthographic)
                {
                    _camera.orthographicSize = _cameraSize.Value;
                }
                else
                {
                    _camera.fieldOfView = _cameraSize.Value;
                }
            }
        }
    }
}
