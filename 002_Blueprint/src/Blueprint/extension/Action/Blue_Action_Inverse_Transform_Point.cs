/*
 * Keeps a shared output vector equal to a world-space point expressed in one object's local
 * coordinates. ParaParser binds the object, the input point and the output variable from three
 * text parameters and must succeed before any update. Init and Active copy the bool state into
 * _switch. While it is true, each OnUpdate recomputes the result from the object's current
 * position, rotation and scale, so moving the object or changing a bound input point changes the
 * next result.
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
    /// 将世界空间中的点转换到相对坐标空间中,输出相对空间中的坐标系。例如,一个点在世界空间中,输出该点在物体的局部空间中的位置
    /// </summary>
    public class Blue_Action_Inverse_Transform_Point : BlueActionBehaviour
    {
        bool _switch;

        BlueGameObject _blueObj = new BlueGameObject();//待输入物体，例如箭头
        /// <summary>
        /// Holds the world-space point to convert. A literal fills this holder, while a "*"
        /// parameter swaps in a shared BlueVector3.
        /// </summary>
        BlueVector3 _directionVec = new BlueVector3();
        BlueVector3 _resultVec = new BlueVector3();

        public Blue_Action_Inverse_Transform_Point()
        {
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            this._switch = (bool)base.StateVar.GetValue();
            // One immediate update, so the output already holds a value after Init when the switch
            // is on.
            this.OnUpdate();
        }

        public override void Active()
        {
            // Changes only the switch, and the result is recomputed at the next OnUpdate.
            this._switch = (bool)base.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (this._switch)
            {
                // Position, rotation and scale all count here. For an object at (2,0,0) with no
                // rotation and scale 2, world point (4,0,0) becomes local (1,0,0), since (4-2)/2 =
                // 1.
                _resultVec.Value = _blueObj.Value.transform.InverseTransformPoint(_directionVec.Value);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Three parameters in fixed order: object, world point, output variable. No field is
            // touched if the count is wrong.
            if (para_array.Length != 3)
            {
                Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应需要3个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // A cast failure on a wrongly typed variable is caught below and
                            // reported as a rejected parameter list.
                            _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }

                }
                else
                {
                    // Text without "*" is a scene object name, resolved once here into this node's
                    // own holder.
                    _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
                }

                // This check runs after both branches, so a bound variable whose Value is null is
                // rejected too.
                if (_blueObj.Value == null)
                {
                    Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应中，物体" + para_array[0] + "在场景中不存在！");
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
                            Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    bool parsed = true;
                    // A parse failure clears parsed instead of throwing.
                    _directionVec.Value = Motion_Compute.Vector3Conversion(para_array[1], ref parsed);
                    if (!parsed)
                    {
                        Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应中，传入参数" + para_array[1] + "不是Vector3类型！");
                        return false;
                    }
                }

                // Only a named variable is accepted for the output, and binding to it is what lets
                // other nodes read the result.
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
                            Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INVERSE_TRANSFORM_POINT|世界坐标点转相对坐标点 响应中，传入参数格式错误" + para_array[2] + "，不存在该BlueVector3变量！");
                    return false;
                }
            }
            // An earlier false return may leave some fields already rebound, since each step
            // assigns before the next one is checked.
            return true;
        }
    }
}
