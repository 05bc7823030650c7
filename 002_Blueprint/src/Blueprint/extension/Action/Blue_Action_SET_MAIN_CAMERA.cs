/*
 * Tags a chosen camera's GameObject as "MainCamera" while the trigger is on. That tag is what
 * Unity's Camera.main looks for. ParaParser takes a single parameter, the object's name, and
 * stores its Camera. Init and Active derive the switch from StateVar and apply the tag. The action
 * only ever sets the tag; it never clears it from this or any other object.
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using System;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_SET_MAIN_CAMERA : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// The camera whose GameObject receives the tag. Only ParaParser assigns it.
        /// </summary>
        private Camera _carema1;
        public Blue_Action_SET_MAIN_CAMERA()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// A bool state is used directly, and any non-zero int counts as on. The tag is applied
        /// immediately when the switch is on and the camera still exists.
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
            if (_switch && _carema1)
            {
                // Camera.main returns an enabled camera tagged "MainCamera". Code that reads
                // Camera.main after this runs, such as the default camera of
                // WORLD_TO_SCREEN_POINT, can therefore pick this camera.
                _carema1.gameObject.tag = "MainCamera";
            }
        }

        /// <summary>
        /// Takes exactly one parameter. It fails when the named object is missing or has no Camera
        /// component.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("SET_MAIN_CAMERA|设置主相机 响应参数个数错误，应该为1个参数！");
                return false;
            }
            GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
            if (obj)
            {
                _carema1 = obj.GetComponent<Camera>();
                if (_carema1 == null)
                {
                    Debug.LogError("SET_MAIN_CAMERA|设置主相机 响应中，" + para_array[0] + "，该物体不是相机，请查看填写是否正确！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_MAIN_CAMERA|设置主相机 响应中，" + para_array[0] + "，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }


            return true;
        }

        /// <summary>
        /// Re-evaluates the switch on each trigger. Tagging again while the tag is already set
        /// leaves the object as it was.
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
            if (_switch && _carema1)
            {
                _carema1.gameObject.tag = "MainCamera";
            }
        }
    }

}
