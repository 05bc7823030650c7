/* 文件名：Blue_Action_AnimatorPlay
 * 文件功能描述：播放动画
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// Drives animator motion through an AnimatorManager component, which is added to the target
    /// object when missing. A true state always starts motion. On false, the first update calls
    /// InitAnimatorMotion and every later false update calls StopAnimatorMotion. The same wrap
    /// code, speed and sequence flag are passed on every call.
    /// </summary>
    public class Blue_Action_AnimatorPlay : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Becomes true after the first OnUpdate on either branch. It decides whether a false state
        /// initialises or stops.
        /// </summary>
        private bool _isInit;
        private AnimatorManager _animatorManager;
        BlueGameObject _blueObj = new BlueGameObject();
        BlueInt _wrapType = new BlueInt();
        BlueFloat _animatorSpeed = new BlueFloat();
        BlueBool _animatorSequence = new BlueBool();
        public Blue_Action_AnimatorPlay() : base()
        {
            base.AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            //初始化获得变量值
            _switch = (bool)StateVar.GetValue();
            // Because Init runs OnUpdate, an initial false leads to InitAnimatorMotion rather than
            // StopAnimatorMotion.
            OnUpdate();
        }
        public override void Active()
        {
            // Only refreshes _switch. Nothing starts or stops until OnUpdate runs.
            _switch = (bool)StateVar.GetValue();
        }
        public override void OnUpdate()
        {
            if (_switch)
            {
                // AddComponent runs only when none exists. The fetch that follows then returns the
                // existing or new manager.
                if (_blueObj.Value.GetComponent<AnimatorManager>() == null)
                {
                    _blueObj.Value.AddComponent<AnimatorManager>();
                }
                _animatorManager = _blueObj.Value.GetComponent<AnimatorManager>();

                // Starting counts as initialised, so a later false calls StopAnimatorMotion. For
                // example, the sequence true then false gives Start and then Stop, and no Init
                // call.
                _animatorManager.StartAnimatorMotion(_wrapType.Value, _animatorSpeed.Value, _animatorSequence.Value);
                if (!_isInit)
                {
                    _isInit = true;
                }
            }
            else
            {
                if (_blueObj.Value.GetComponent<AnimatorManager>() == null)
                {
                    _blueObj.Value.AddComponent<AnimatorManager>();
                }
                _animatorManager = _blueObj.Value.GetComponent<AnimatorManager>();
                // For the sequence false, true, false, the calls are InitAnimatorMotion, then
                // StartAnimatorMotion, then StopAnimatorMotion.
                if (!_isInit)
                {
                    _animatorManager.InitAnimatorMotion(_wrapType.Value, _animatorSpeed.Value, _animatorSequence.Value);
                    _isInit = true;
                }
                else
                {
                    _animatorManager.StopAnimatorMotion(_wrapType.Value, _animatorSpeed.Value, _animatorSequence.Value);
                }
                
            }
        }
        /// <summary>
        /// Expects exactly four parameters: object, wrap code, speed and sequence flag. There is no
        /// clip name. Each can be a literal or a "*" BlueVar reference, and the method returns
        /// false at the first failure.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            //参数解析，参数队列是para_array
            if (para_array.Length != 4)
            {
                Debug.LogError("Animator_Play|Animator动画播放 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            #region 检查para_array[0]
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
                        Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_blueObj.Value == null)
            {
                Debug.LogError("Animator_Play|Animator动画播放 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            // Requires an Animator, not an AnimatorManager, because OnUpdate adds the manager
            // itself when it is missing.
            if (_blueObj.Value.GetComponent<Animator>() == null)
            {
                Debug.LogError("Animator_Play|Animator动画播放 响应中，物体" + para_array[0] + "不存在Animator动画！");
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
                        _wrapType = (BlueInt)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                // The wrap code is not range-checked here. It goes unchanged to the
                // AnimatorManager calls.
                _wrapType.Value = Motion_Compute.IntConversion(para_array[1], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[1] + "，应为Int类型，请检查！");
                    return false;
                }
            }
            #endregion
            #region 检查para_array[2]
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _animatorSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                // parsed is set to false by the conversion for text that is not a float.
                _animatorSpeed.Value = Motion_Compute.FloatConversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[2] + "，应为Float类型，请检查！");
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
                        _animatorSequence = (BlueBool)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueBool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                // The sequence flag is only parsed here. Its meaning is left to the
                // AnimatorManager methods.
                _animatorSequence.Value = Motion_Compute.BoolConversion(para_array[3], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animator_Play|Animator动画播放 响应传入参数格式错误： " + para_array[3] + "，应为Bool类型，请检查！");
                    return false;
                }
            }
            #endregion
            return true;
        }
    }
}
