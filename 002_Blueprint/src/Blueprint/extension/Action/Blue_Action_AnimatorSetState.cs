/* 文件名：Blue_Action_AnimatorSetState
 * 文件功能描述：设置动画状态
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// Passes a float state to the target object's AnimatorManager, adding that component when
    /// missing. Only a true state acts; false does nothing.
    /// </summary>
    public class Blue_Action_AnimatorSetState : BlueActionBehaviour
    {
        private bool _switch;
        private AnimatorManager _animatorManager;
        BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Passed unchanged to SetAnimatorState. No range check is made here.
        /// </summary>
        BlueFloat _animationState = new BlueFloat();
        public Blue_Action_AnimatorSetState() : base()
        {
            base.AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            //初始化获得变量值
            _switch = (bool)StateVar.GetValue();
            // Applies the initial state at once, so an initial true sets the animator state during
            // Init.
            OnUpdate();
        }
        public override void Active()
        {
            // Only refreshes _switch. The state is set on the next OnUpdate.
            _switch = (bool)StateVar.GetValue();
        }
        public override void OnUpdate()
        {
            if (_switch)
            {
                // The manager is added on demand, so only an Animator is required at parse time.
                if (_blueObj.Value.GetComponent<AnimatorManager>() == null)
                {
                    _blueObj.Value.AddComponent<AnimatorManager>();
                }
                _animatorManager = _blueObj.Value.GetComponent<AnimatorManager>();
                _animatorManager.SetAnimatorState(_animationState.Value);
            }
        }
        /// <summary>
        /// Expects exactly two parameters: object and float state. Each can be a literal or a "*"
        /// BlueVar reference, and the method returns false at the first failure.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            //参数解析，参数队列是para_array
            if (para_array.Length != 2)
            {
                Debug.LogError("Animator_SetState|Animator动画设置状态 响应需要2个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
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
                        Debug.LogError("Animator_SetState|Animator动画设置状态 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animator_SetState|Animator动画设置状态 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_blueObj.Value == null)
            {
                Debug.LogError("Animator_SetState|Animator动画设置状态 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            // The check is for Animator. The AnimatorManager is not required, because OnUpdate
            // adds it.
            if (_blueObj.Value.GetComponent<Animator>() == null)
            {
                Debug.LogError("Animator_SetState|Animator动画设置状态 响应中，物体" + para_array[0] + "不存在Animator动画！");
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
                        _animationState = (BlueFloat)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animator_SetState|Animator动画设置状态 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animator_SetState|Animator动画设置状态 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                // parsed is set to false by the conversion when the text is not a float.
                _animationState.Value = Motion_Compute.FloatConversion(para_array[1], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animator_SetState|Animator动画设置状态 响应传入参数格式错误： " + para_array[1] + "，应为Float类型，请检查！");
                    return false;
                }
            }
            #endregion
            return true;
        }
    }
}
