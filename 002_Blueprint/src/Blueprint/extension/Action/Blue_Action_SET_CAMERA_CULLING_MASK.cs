/*
 * Restricts which layers a camera renders while the trigger is on. ParaParser finds the camera and
 * parses a list of layer indices into _layer. An optional third parameter of "true" inverts the
 * selection. Init and Active derive the switch from StateVar and call CullingMask, which builds a
 * bit mask with one bit per listed layer and assigns either that mask or its complement.
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using System.Collections.Generic;
using System;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_SET_CAMERA_CULLING_MASK : BlueActionBehaviour
    {
        private bool _switch;
        private Camera _camera;
        /// <summary>
        /// When true, the listed layers are hidden instead: the camera renders every layer except
        /// them.
        /// </summary>
        private bool _negation = false;
        /// <summary>
        /// Layer indices collected by ParaParser and read by CullingMask on every application.
        /// </summary>
        private List<int> _layer = new List<int>();
        
        public Blue_Action_SET_CAMERA_CULLING_MASK()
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
                CullingMask(_layer, _camera);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Takes the camera object's name, a layer list, and an optional inversion flag.
            if (para_array.Length != 3 && para_array.Length != 2)
            {
                Debug.LogError("SET_CAMERA_CULLING_MASK|设置相机渲染层 响应参数个数错误，应该为2个参数或者3个参数！");
                return false;
            }
            GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
            if (obj)
            {
                _camera = obj.GetComponent<Camera>();
                if (_camera == null)
                {
                    Debug.LogError("SET_CAMERA_CULLING_MASK|设置相机渲染层 响应中，" + para_array[0] + "，该物体没有Camera相机组件，请查看填写是否正确！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_CAMERA_CULLING_MASK|设置相机渲染层 响应中，" + para_array[0] + "，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }

            // Splits on both ',' and the full-width '，', so "0,5，8" gives three entries.
            string[] array = para_array[1].Split(',', '，');
            for (int i = 0; i < array.Length; i++)
            {
                // An entry that int.Parse rejects is logged and skipped. The other entries are
                // still added, and the method still returns true.
                try
                {
                    _layer.Add(int.Parse(array[i]));
                }
                catch
                {
                    Debug.LogError("SET_CAMERA_CULLING_MASK|设置相机渲染层 响应中，" + array[i] + "该参数填写有误，应为int类型，请查看填写是否正确！");
                }
            }
            if (para_array.Length == 3)
            {
                // The comparison is case-insensitive, so "TRUE" also works; any other text leaves
                // _negation false.
                if (para_array[2].ToLower() == "true")
                {
                    _negation = true;
                }
            }

            return true;
        }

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
            if (_switch && _camera)
            {
                CullingMask(_layer, _camera);
            }
        }

        /// <summary>
        /// Worked example: layers [0, 5] give mask 1 | 32 = 33, so only layers 0 and 5 render. With
        /// _negation the mask is ~33, which shows every layer but those two. An empty list gives 0
        /// (render nothing) or ~0 = -1 (render everything).
        /// </summary>
        void CullingMask(List<int> int_list, Camera current_camera)
        {
            int mask = 0;
            for (int i = 0; i < int_list.Count; i++)
            {
                mask |= 1 << int_list[i];
            }
            if (_negation)
            {
                current_camera.cullingMask = ~mask;
            }
            else
            {
                current_camera.cullingMask = mask;
            }
        }
    }
}
