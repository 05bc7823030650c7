/*
 * Turns one object so its forward axis points at a target, using a given vector as the up hint.
 * ParaParser reads four parameters: the object, a bool choosing between a target object and a
 * target point, that target, and the up vector. Only the chosen kind of target is bound. Init and
 * Active copy the bool state into _switch, and each OnUpdate while it is true reapplies the look,
 * so a moving target object or a changed bound point or up vector is followed every update.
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
    /// 动作:使物体朝向目标点或目标物体
    /// </summary>
    public class Blue_Action_Look_At : BlueActionBehaviour
    {

        /// <summary>
        /// Mode chosen by the second parameter: true aims at _targetObj's transform, false aims at
        /// the literal or shared point in _pointVec.
        /// </summary>
        bool _isTransform;
        bool _switch;

        BlueGameObject _blueObj = new BlueGameObject();//物体
        BlueGameObject _targetObj = new BlueGameObject();//根据物体确定目标点,确定上方方向可选
        BlueVector3 _pointVec = new BlueVector3();//根据自定义变量确定目标点,确定上方方向可选
        /// <summary>
        /// World-space up hint passed to every LookAt call. The fourth parameter is required in
        /// both modes.
        /// </summary>
        BlueVector3 _directionVec = new BlueVector3();//将目标点作为焦点,确定上方方向

        /// <summary>
        /// 对象注册方法
        /// </summary>
        public Blue_Action_Look_At()
        {
            this.AddType(typeof(bool));
        }
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="state_variable"></param>
        public override void Init(StateVariable state_variable)
        {
            this._switch = (bool)base.StateVar.GetValue();
            // Applies the look right away, so the object is already turned after Init if the
            // switch starts on.
            this.OnUpdate();
        }

        /// <summary>
        /// 开始运行时自动执行1次
        /// </summary>
        public override void Active()
        {
            this._switch = (bool)base.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (this._switch)
            {
                if (_isTransform)
                {
                    // The target's position is read at each call, so the object tracks the target
                    // while it moves. After the turn, forward points at the target and up is as
                    // close to _directionVec as that allows.
                    _blueObj.Value.transform.LookAt(_targetObj.Value.transform,_directionVec.Value);
                }
                else
                {
                    // With _pointVec (0,0,5) and up (0,1,0), an object at the origin ends with
                    // forward along +Z and up along +Y.
                    _blueObj.Value.transform.LookAt(_pointVec.Value, _directionVec.Value);
                }
            }
        }
        /// <summary>
        /// 参数处理入口
        /// </summary>
        /// <param name="para_array">参数列表</param>
        /// <returns>值域是否合法</returns>
        public override bool ParaParser(string[] para_array)
        {
            // Four parameters in fixed order. A wrong count is rejected before any field changes.
            if (para_array.Length != 4)
            {
                Debug.LogError("LOOK_AT|围绕一点旋转 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            else
            {
                // A "*" prefix names a BlueVarManager variable. Otherwise the text is looked up as
                // a scene object name.
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }

                }
                else
                {
                    _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
                }

                // This check runs after both branches, so a bound variable holding null is
                // rejected like a missing object.
                if (_blueObj.Value == null)
                {
                    Debug.LogError("LOOK_AT|围绕一点旋转 响应中，物体" + para_array[0] + "在场景中不存在！");
                    return false;
                }


                try
                {
                    // bool.Parse ignores case and surrounding white space, so "True" and " false "
                    // both work, while "1" or "yes" throws and is rejected.
                    _isTransform = bool.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("LOOK_AT|围绕一点旋转 响应中，物体" + para_array[0] + "，Vector3或者GameObject类型选择，应为bool类型！");
                    return false;
                }
                // Only this branch's field is bound. In point mode _targetObj keeps its default
                // holder and is never read by OnUpdate.
                if (_isTransform)
                {
                    if (para_array[2].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                        {
                            try
                            {
                                _targetObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                            }
                            catch
                            {
                                Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                            return false;
                        }

                    }
                    else
                    {
                        _targetObj.Value = GameObjectTools.FindGameObject(para_array[2]);
                    }

                    // Checked only in object mode, where OnUpdate will read this transform.
                    if (_targetObj.Value == null)
                    {
                        Debug.LogError("LOOK_AT|围绕一点旋转 响应中，物体" + para_array[2] + "在场景中不存在！");
                        return false;
                    }
                }
                else
                {
                    if (para_array[2].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                        {
                            try
                            {
                                _pointVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                            }
                            catch
                            {
                                Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueVector3类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        bool parsed = true;
                        // Vector3Conversion reports a parse failure by clearing the ref flag
                        // rather than throwing.
                        _pointVec.Value = Motion_Compute.Vector3Conversion(para_array[2], ref parsed);
                        if (!parsed)
                        {
                            Debug.LogError("LOOK_AT|围绕一点旋转 响应中，传入参数格式错误" + para_array[2] + "，应为Vector3变量！");
                            return false;
                        }
                    }
                }
                // The up vector is parsed in both modes, either as a literal or as a shared
                // BlueVector3 that may change between updates.
                if (para_array[3].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                    {
                        try
                        {
                            _directionVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("LOOK_AT|围绕一点旋转 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    bool parsed = true;
                    _directionVec.Value = Motion_Compute.Vector3Conversion(para_array[3], ref parsed);
                    if (!parsed)
                    {
                        Debug.LogError("LOOK_AT|围绕一点旋转 响应中，传入参数格式错误" + para_array[3] + "，应为Vector3变量！");
                        return false;
                    }
                }
            }
            // Every field needed by the chosen mode is bound at this point.
            return true;
        }
    }
}
