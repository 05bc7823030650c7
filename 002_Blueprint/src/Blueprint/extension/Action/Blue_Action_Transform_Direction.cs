/*
 * Converts a direction from an object's local space to world space and writes the result into a
 * BlueVector3 variable. ParaParser finds the object, the direction (a vector literal or a
 * BlueVector3 variable) and the result variable. Init reads the bool state and computes once,
 * Active only refreshes the flag, and each OnUpdate call computes again while it is true. Because
 * the object and the direction are read at each update, the result follows the object's current
 * rotation.
 */
using UnityEngine;
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Transform_Direction : BlueActionBehaviour
    {
        private bool _switch = new bool();
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// A literal is stored in this instance, while a "*name" replaces it with the shared
        /// variable.
        /// </summary>
        private BlueVector3 _directionVec = new BlueVector3();
        /// <summary>
        /// Must end up as a shared variable, because writing into it is the only way the result
        /// leaves this action.
        /// </summary>
        private BlueVector3 _resultVec = new BlueVector3();

        public Blue_Action_Transform_Direction() {
            base.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable) {
            _switch = (bool)StateVar.GetValue();
            OnUpdate();
        }

        public override void Active() {
            _switch = (bool)StateVar.GetValue();
        }

        /// <summary>
        /// TransformDirection applies only rotation, not position or scale: for an object rotated
        /// 90° about y, local (0, 0, 1) becomes world (1, 0, 0).
        /// </summary>
        public override void OnUpdate() {
            if (_switch)
            {
                _resultVec.Value = _blueObj.Value.transform.TransformDirection(_directionVec.Value);
            }
        }

        /// <summary>
        /// Expects the object, the direction and the result variable, e.g. "Cube", "0,0,1",
        /// "*worldDir".
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length!= 3) 
            {
                Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应需要3个传入参数，当前参数个数为"+para_array.Length+"个，请检查！");
                return false;
            }
            if(para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch 
                    {
                        Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else 
                {
                    Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else 
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if(_blueObj.Value== null
                )
            {
                Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            if(para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        // The cast fails for a variable of another type, and the catch reports
                        // that it is not a BlueVector3.
                        _directionVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch 
                    {
                        Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Starts true; Vector3Conversion gets this flag by ref, and the check below treats
                // false as a failed conversion.
                bool is_conversion = true;
                _directionVec.Value = Motion_Compute.Vector3Conversion(para_array[1], ref is_conversion);
                if(!is_conversion)
                {
                    Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应中，传入参数"+para_array[1]+"不是Vector3类型！");
                    return false;
                }
            }
            // The third parameter must be a "*name"; any other text is rejected because there
            // would be no variable to write to.
            if(para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _resultVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch 
                    {
                        Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("TRANSFORM_DIRECTION|相对坐标方向转世界坐标方向 响应中，传入参数格式错误" + para_array[2] + "，不存在该BlueVector3变量！");
                return false;
            }
            return true;
        }
    }
}
