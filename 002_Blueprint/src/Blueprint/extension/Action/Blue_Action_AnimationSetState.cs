/* 文件名：Blue_Action_AnimationSetState
 * 文件功能描述：设置指定动画状态
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// Freezes the named legacy clip at a fraction of its length. It moves the clip to that time,
    /// samples the pose once and disables the clip again so it does not keep running. Only a true
    /// state acts; a false state leaves the last sampled pose in place.
    /// </summary>
    public class Blue_Action_AnimationSetState : BlueActionBehaviour
    {
        private bool _switch;
        private Animation _anim;
        BlueGameObject _blueObj = new BlueGameObject();
        BlueString _animationName = new BlueString();
        /// <summary>
        /// Fraction of the clip length to show: 0 is the start and 1 is just before the end. It is
        /// not clamped to that range.
        /// </summary>
        BlueFloat _animationState = new BlueFloat();
        public Blue_Action_AnimationSetState() : base()
        {
            base.AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            //初始化获得变量值
            _switch = (bool)StateVar.GetValue();
            // Applies the initial state at once. With true, the pose is sampled during Init.
            OnUpdate();
        }
        public override void Active()
        {
            // Only refreshes _switch. The pose changes on the next OnUpdate.
            _switch = (bool)StateVar.GetValue();
        }
        public override void OnUpdate()
        {
            if (_switch)
            {
                _anim = _blueObj.Value.GetComponent<Animation>();
                // Maps the fraction onto the clip time. For a 2 s clip, 0.5 gives 0.5 × 1.999 =
                // 0.9995 s, and 1 gives 1.999 s, so a full value samples slightly before the end.
                // Values outside 0 to 1 give times outside the clip.
                _anim[_animationName.Value].time = _animationState.Value * (_anim[_animationName.Value].length-0.001f);
                // Enabled at full weight so that Sample applies this clip's pose at the chosen
                // time.
                _anim[_animationName.Value].enabled = true;
                _anim[_animationName.Value].weight = 1;
                _anim.Sample();
                // Disabled right after sampling so the state does not advance in later frames and
                // the pose stays frozen.
                _anim[_animationName.Value].enabled = false;
            }
        }
        /// <summary>
        /// Expects exactly three parameters: object, clip name and fraction. Each can be a literal
        /// or a "*" BlueVar reference, and the method returns false at the first failure.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            //参数解析，参数队列是para_array
            if (para_array.Length != 3)
            {
                Debug.LogError("Animation_SetState|Animation动画设置状态 响应需要3个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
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
                        Debug.LogError("Animation_SetState|Animation动画设置状态 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_SetState|Animation动画设置状态 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_blueObj.Value == null)
            {
                Debug.LogError("Animation_SetState|Animation动画设置状态 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            // The object must already carry an Animation component, because OnUpdate indexes it by
            // clip name without checks.
            if (_blueObj.Value.GetComponent<Animation>() == null)
            {
                Debug.LogError("Animation_SetState|Animation动画设置状态 响应中，物体" + para_array[0] + "不存在Animation动画！");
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
                        Debug.LogError("Animation_SetState|Animation动画设置状态 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_SetState|Animation动画设置状态 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _animationName.Value = para_array[1];
            }
            // Clip existence is checked against the name's value at parse time only.
            if (_blueObj.Value.GetComponent<Animation>().GetClip(_animationName.Value) == null)
            {
                Debug.LogError("Animation_SetState|Animation动画设置状态 响应中，物体" + _blueObj.Value.name + "不存在名字为"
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
                        _animationState = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Animation_SetState|Animation动画设置状态 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Animation_SetState|Animation动画设置状态 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // parsed is set to false by the conversion when the text is not a float, and that
                // fails parsing.
                bool parsed = true;
                _animationState.Value = Motion_Compute.FloatConversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("Animation_SetState|Animation动画设置状态 响应传入参数格式错误： " + para_array[2] + "，应为Float类型，请检查！");
                    return false;
                }
            }
            #endregion
            return true;
        }
    }
}
