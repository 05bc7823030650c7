/*
 * Keeps a shared output vector equal to a world-space direction expressed in one object's local
 * axes. ParaParser must succeed first, binding the object, the input direction and the output
 * variable from three text parameters. Init and Active copy the bool state into _switch, and each
 * OnUpdate while it is true recomputes the output from the object's current rotation. Changes to a
 * bound input or to the object therefore show up on the next update.
 */
using DG.Tweening;
using System;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 将世界空间中确定的方向转换到相对空间中,输出相对空间中的对应方向。例如：一个在世界空间中朝上的和物体(箭头)坐标偏移量，输出的就是在物体的本地空间中（物体的前进方向上）的和物体(箭头)坐标偏移量。
    /// </summary>
    public class Blue_Action_Inverse_Transform_Direction : BlueActionBehaviour
    {
        bool _switch;

        BlueGameObject _blueObj = new BlueGameObject();//待输入物体，例如箭头
        /// <summary>
        /// Input direction. It is either filled from a literal or replaced by a shared BlueVector3
        /// that other nodes may change between updates.
        /// </summary>
        BlueVector3 _directionVec = new BlueVector3();
        /// <summary>
        /// Replaced in ParaParser by a named shared BlueVector3, so readers of that variable see
        /// each result.
        /// </summary>
        BlueVector3 _resultVec = new BlueVector3();

        public Blue_Action_Inverse_Transform_Direction()
        {
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Reads base.StateVar rather than the argument, then updates once so the output is
            // already filled when the switch starts on.
            this._switch = (bool)base.StateVar.GetValue();
            this.OnUpdate();
        }

        public override void Active()
        {
            this._switch = (bool)base.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (this._switch)
            {
                // Only rotation counts here, not position or scale. If the object is turned 90
                // degrees about Y, its local forward lies along world +X, so a world direction
                // (1,0,0) gives (0,0,1).
                _resultVec.Value = _blueObj.Value.transform.InverseTransformDirection(_directionVec.Value);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应需要3个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            else
            {
                // A leading "*" names a BlueVarManager variable, so "*arrow" looks up "arrow".
                // Without it, the text is a scene object name.
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A variable of another type makes this cast throw, and the catch logs
                            // it and rejects the parameters.
                            _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }

                }
                else
                {
                    _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
                }

                // Both paths end here, so a missing scene object and a bound variable holding null
                // fail alike.
                if (_blueObj.Value == null)
                {
                    Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应中，物体" + para_array[0] + "在场景中不存在！");
                    return false;
                }

                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        try
                        {
                            _directionVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    bool parsed = true;
                    // Vector3Conversion clears the ref flag on a parse failure, which is why the
                    // flag starts true.
                    _directionVec.Value =Motion_Compute.Vector3Conversion(para_array[1], ref parsed);
                    if (!parsed)
                    {
                        Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应中，传入参数" + para_array[1] + "不是Vector3类型！");
                        return false;
                    }
                }

                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        try
                        {
                            _resultVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    // The output has no literal form, because the node needs an existing shared
                    // variable to write into.
                    Debug.LogError("INVERSE_TRANSFORM_DIRECTION|世界坐标方向转相对坐标方向 响应中，传入参数格式错误" + para_array[2] + "，不存在该BlueVector3变量！");
                    return false;
                }
            }
            return true;
        }
    }
}
