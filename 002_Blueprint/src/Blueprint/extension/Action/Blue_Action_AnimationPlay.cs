/* 文件名：Blue_Action_AnimationPlay
 * 文件功能描述：播放指定动画
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// Drives one legacy Animation clip from a bool state. When the state is true, it sets the wrap
    /// mode and speed and plays the named clip forwards or backwards. When it is false, it stops
    /// that clip. OnUpdate uses _blueObj.Value and the clip name without null checks, so it depends
    /// on ParaParser having returned true first.
    /// </summary>
    public class Blue_Action_AnimationPlay:BlueActionBehaviour
    {
        /// <summary>
        /// Last value read from the bool state variable. OnUpdate uses it to choose between playing
        /// and stopping.
        /// </summary>
        private bool _switch;
        private Animation _anim;
        /// <summary>
        /// These parameter holders start as private instances that hold literal values. When a
        /// parameter starts with "*", ParaParser replaces the holder with the BlueVar object that
        /// BlueVarManager returns, and each OnUpdate reads that object's current Value.
        /// </summary>
        BlueGameObject _blueObj = new BlueGameObject();
        BlueString _animationName = new BlueString();
        BlueInt _wrapType = new BlueInt();
        BlueFloat _animationSpeed = new BlueFloat();
        BlueBool _animationSequence = new BlueBool();
        public Blue_Action_AnimationPlay():base()
        {
            // Registers bool as the state type, matching the (bool) casts of StateVar.GetValue()
            // in Init and Active.
            base.AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            //初始化获得变量值
            _switch = (bool)StateVar.GetValue();
            // Applies the initial state at once, so an initial false stops the clip immediately
            // instead of waiting for a change.
            OnUpdate();
        }
        public override void Active()
        {
            // Only refreshes _switch. Nothing is played or stopped until OnUpdate runs.
            _switch = (bool)StateVar.GetValue();
        }
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Fetched again on every update rather than kept from ParaParser, so a replaced
                // component is picked up.
                _anim = _blueObj.Value.GetComponent<Animation>();
                // Wrap codes are 0 = Once, 1 = Loop and 2 = PingPong. Any other integer leaves the
                // component's current wrapMode unchanged.
                if (_wrapType.Value == 0)
                {
                    _anim.wrapMode = WrapMode.Once;
                }
                else if (_wrapType.Value == 1)
                {
                    _anim.wrapMode = WrapMode.Loop;
                }
                else if (_wrapType.Value == 2)
                {
                    _anim.wrapMode = WrapMode.PingPong;
                }
                _anim[_animationName.Value].speed = _animationSpeed.Value;
                // A false sequence flag plays the clip backwards from its end. For example, a
                // length of 2 s and a speed of 1.5 give time 2 and speed -1.5, so the clip runs
                // back towards 0.
                if (!_animationSequence.Value)
                {
                    _anim[_animationName.Value].time = _anim[_animationName.Value].length;
                    _anim[_animationName.Value].speed = -_animationSpeed.Value;
                }
                // Plays by name, so the time and speed set above on that clip's state are the ones
                // used.
                _anim.Play(_animationName.Value);
            }
            else
            {
                _anim = _blueObj.Value.GetComponent<Animation>();
                // Stops only the named clip. Other clips on the same Animation component keep
                // their state.
                _anim.Stop(_animationName.Value);
            }
        }
        /// <summary>
        /// Expects exactly five text parameters: object, clip name, wrap code, speed and sequence
        /// flag. Each can be a literal or "*" followed by the name of an existing BlueVar of the
        /// matching type. The method returns false at the first bad parameter after logging an
        /// error. Fields set before the failure keep their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            //参数解析，参数队列是para_array
            if (para_array.Length != 5)
            {
                Debug.LogError("Animation_Play|Animation动画播放 响应需要5个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            #region 检查para_array[0]
            // The text after "*" is looked up as a BlueVar name. A missing name is an error rather
            // than being treated as a literal.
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
                        Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal is looked up as a scene object. A failed lookup is caught by the null
                // check below.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Covers both a literal that was not found and a referenced variable whose value is
            // null.
            if (_blueObj.Value == null)
            {
                Debug.LogError("Animation_Play|Animation动画播放 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            // The object must already carry an Animation component. OnUpdate never adds one.
            if (_blueObj.Value.GetComponent<Animation>() == null)
            {
                Debug.LogError("Animation_Play|Animation动画播放 响应中，物体" + para_array[0] + "不存在Animation动画！");
                return false;
            }
            #endregion
            #region 检查para_array[1]
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _animationName = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _animationName.Value = para_array[1];
            }
            // Checks the clip against the name's value at parse time. A referenced BlueString
            // changed later is not checked again before OnUpdate indexes the component with it.
            if (_blueObj.Value.GetComponent<Animation>().GetClip(_animationName.Value)==null)
            {
                Debug.LogError("Animation_Play|Animation动画播放 响应中，物体" + _blueObj.Value.name + "不存在名字为" 
                    + _animationName.Value + "Animation动画！");
                return false;
            }
            #endregion
            #region 检查para_array[2]
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _wrapType = (BlueInt)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // parsed starts true and is passed by reference. If it is false after the call, the
                // text did not convert.
                bool parsed = true;
                _wrapType.Value = Motion_Compute.IntConversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[2] + "，应为Int类型，请检查！");
                    return false;
                }
            }
            #endregion
            #region 检查para_array[3]
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    try
                    {
                        _animationSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                _animationSpeed.Value = Motion_Compute.FloatConversion(para_array[3], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[3] + "，应为Float类型，请检查！");
                    return false;
                }
            }
            #endregion
            #region 检查para_array[4]
            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    try
                    {
                        _animationSequence = (BlueBool)BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueBool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                // True plays the clip forwards. False plays it backwards from its end, as set up
                // in OnUpdate.
                _animationSequence.Value = Motion_Compute.BoolConversion(para_array[4], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animation_Play|Animation动画播放 响应传入参数格式错误： " + para_array[4] + "，应为Bool类型，请检查！");
                    return false;
                }
            }
            #endregion
            return true;
        }
    }
}
