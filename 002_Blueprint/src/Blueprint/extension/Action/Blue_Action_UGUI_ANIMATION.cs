/*
 * Drives one DOTween tweener on a Unity UI element from an on/off state value. ParaParser runs
 * first: it resolves the target object, the animation kind, the end value, the duration, the loop
 * count, the loop mode and an optional easing curve, and then builds the tween once. Init and
 * Active then read the state variable, which is a bool or an int where zero means off. They play
 * or pause that same tween. When the toggle loop keyword was given, Active instead restarts the
 * tween forward when on and runs it backwards when off.
 */
using DG.Tweening;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
using Motion.MotionPlatform;
namespace Blueprint.extension.Action
{
    public class Blue_Action_UGUI_ANIMATION : BlueActionBehaviour
    {
        /// <summary>
        /// Replaced by the bound variable itself when the first parameter starts with '*';
        /// otherwise this instance keeps the object found in the scene.
        /// </summary>
        BlueGameObject _targetObj = new BlueGameObject();
        BlueFloat _blueFloat = new BlueFloat();
        BlueColor _blueColor = new BlueColor();
        BlueVector2 _blueV2 = new BlueVector2();
        BlueVector3 _blueV3 = new BlueVector3();
        /// <summary>
        /// Tween duration; like the end values, it is read only once, when ParaParser builds the
        /// tween.
        /// </summary>
        BlueFloat _time = new BlueFloat();
        /// <summary>
        /// Passed straight to DOTween SetLoops, where -1 means loop forever.
        /// </summary>
        int _loopCount = 1;
        Ease _ease = Ease.Linear;
        LoopType _loopType = LoopType.Yoyo;

        /// <summary>
        /// Last on/off value read from the state; a nonzero int counts as on.
        /// </summary>
        bool _switch = false;
        Tweener _tween;
        /// <summary>
        /// Set only by the toggle loop keyword, and then never cleared; it switches Active from
        /// play/pause to restart/play-backwards.
        /// </summary>
        bool _canBack = false;

        /// <summary>
        /// The state variable may hold either a bool or an int, and both Init and Active accept
        /// both.
        /// </summary>
        public Blue_Action_UGUI_ANIMATION()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Needs ParaParser to have built _tween already, because this method only plays or pauses
        /// it.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if(StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if(StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if(stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            // Init ignores _canBack, so even in toggle mode the first state only plays or pauses
            // without restarting.
            if (_switch)
            {
                _tween.Play();
            }
            else
            {
                _tween.Pause();
            }    
        }
        /// <summary>
        /// Expects the parameters in this order: target, animation kind keyword, end value,
        /// duration, loop count, loop mode keyword, and optionally an Ease name. Every failure logs
        /// an error and returns false before any tween is built.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 6 && para_array.Length != 7)
            {
                UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应需要6个或7个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            // A leading '*' names an existing BlueVar. The exact type is compared with GetType, so
            // only a BlueGameObject itself is accepted.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueGameObject))
                    {
                        _targetObj = (BlueGameObject)temp;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Gameobject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _targetObj.Value = UGUITools.Find(para_array[0]);
            }
            // Both lookup paths end here, so an unbound variable or a missing scene object is
            // rejected the same way.
            if(_targetObj.Value == null)
            {
                UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数错误： " + para_array[0] + "，场景中不存在该物体！");
                return false;
            }

            // A bound end value must have the type that matches the kind: a float for fade,
            // Vector2 for resize, Color for recolour, Vector3 for move and rotate. Any other
            // pairing fails.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat) && para_array[1] == "透明")
                    {
                        _blueFloat = (BlueFloat)temp;
                    }
                    else if (temp.GetType() == typeof(BlueVector2) && para_array[1] == "缩放")
                    {
                        _blueV2 = (BlueVector2)temp;
                    }
                    else if (temp.GetType() == typeof(BlueColor) && para_array[1] == "颜色")
                    {
                        _blueColor = (BlueColor)temp;
                    }
                    else if (temp.GetType() == typeof(BlueVector3) && (para_array[1] == "平移" || para_array[1] == "旋转"))
                    {
                        _blueV3 = (BlueVector3)temp;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误，当前动画为：" + para_array[1] + "，参数为：" + para_array[2] + "，该BlueVar变量与动画类型不匹配！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if(para_array[1] == "缩放")
            {
                bool parsed = true;
                // The conversion helpers report a parse failure by clearing the ref flag, which is
                // why each one is given a flag set to true.
                _blueV2 = (BlueVector2)Motion_Compute.Vector2Conversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[2] + "，该变量转化Vecror2发生错误！");
                    return false;
                }
            }
            else if(para_array[1] == "平移" || para_array[1] == "旋转")
            {
                bool parsed = true;
                _blueV3 = (BlueVector3)Motion_Compute.Vector3Conversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[2] + "，该变量转化Vecror3发生错误！");
                    return false;
                }
            }
            else if(para_array[1] == "透明")
            {
                bool parsed = true;
                _blueFloat = (BlueFloat)Motion_Compute.FloatConversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[2] + "，该变量转化Float发生错误！");
                    return false;
                }
            }
            else if(para_array[1] == "颜色")
            {
                bool parsed = true;
                _blueColor = (BlueColor)Motion_Compute.ColorConversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[2] + "，该变量转化Color发生错误！");
                    return false;
                }
            }
            else
            {
                UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[1] + "，该动画类型不存在！");
                return false;
            }

            // The duration is either a BlueFloat variable or a literal float, checked the same way
            // as the end value.
            if(para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _time = (BlueFloat)temp;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else 
            {
                bool parsed = true;
                _time = (BlueFloat)Motion_Compute.FloatConversion(para_array[3], ref parsed);
                if (!parsed)
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[3] + "，该变量转化Floar发生错误！");
                    return false;
                }
            }

            bool loopCountParsed = true;
            // The loop count is always a literal; no '*' variable form is accepted here.
            _loopCount = Motion_Compute.IntConversion(para_array[4], ref loopCountParsed);
            if (!loopCountParsed)
            {
                UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[4] + "，该变量转化Int发生错误！");
                return false;
            }

            // Four keywords map to Yoyo, Incremental, Restart, and Restart plus toggle mode. Any
            // other text keeps the current loop type, which is Yoyo by default, and logs nothing.
            if(para_array[5] == "悠悠")
            {
                _loopType = LoopType.Yoyo;
            }
            else if (para_array[5] == "增强")
            {
                _loopType = LoopType.Incremental;
            }
            else if(para_array[5] == "重复")
            {
                _loopType = LoopType.Restart;
            }
            else if(para_array[5] == "开关")
            {
                _canBack = true;
                _loopType = LoopType.Restart;
            }


            
            if(para_array.Length > 6)
            {
                try
                {
                    // Enum.Parse needs an exact Ease member name such as OutQuad and throws on
                    // anything else. The throw is caught here and turned into a false result.
                    // Without a seventh parameter, the easing stays Linear.
                    _ease = (Ease)Enum.Parse(typeof(Ease), para_array[6]);
                }
                catch
                {
                    UnityEngine.Debug.LogError("UGUI_ANIMATION|UGUI动画 响应传入参数格式错误： " + para_array[6] + "，该曲线类型不存在！");
                    return false;
                }
            }


            // SetAutoKill(false) keeps the tween alive after it completes, so Play, Restart and
            // PlayBackwards can reuse it on later state changes. Move tweens the RectTransform's
            // 3D anchored position, and resize tweens its sizeDelta.
            if (para_array[1] == "平移")
            {
                _tween = _targetObj.Value.GetComponent<UnityEngine.RectTransform>().DOAnchorPos3D(_blueV3.Value, _time.Value).SetAutoKill(false).SetEase(_ease).SetLoops(_loopCount,_loopType);
            }
            else if (para_array[1] == "旋转")
            {
                // Rotation goes through the plain transform and uses local Euler angles, taken
                // from the Vector3 end value.
                _tween = _targetObj.Value.transform.DOLocalRotate(_blueV3.Value, _time.Value).SetAutoKill(false).SetEase(_ease).SetLoops(_loopCount, _loopType);
            }
            else if (para_array[1] == "缩放")
            {
                _tween =  _targetObj.Value.GetComponent<UnityEngine.RectTransform>().DOSizeDelta(_blueV2.Value, _time.Value).SetAutoKill(false).SetEase(_ease).SetLoops(_loopCount, _loopType);
            }
            else if (para_array[1] == "透明")
            {
                // Fade and recolour both need a UI Graphic component, such as Image or Text, on
                // the target.
                _tween = _targetObj.Value.GetComponent<UnityEngine.UI.Graphic>().DOFade(_blueFloat.Value, _time.Value).SetAutoKill(false).SetEase(_ease).SetLoops(_loopCount, _loopType);
            }
            else if (para_array[1] == "颜色")
            {
                _tween = _targetObj.Value.GetComponent<UnityEngine.UI.Graphic>().DOColor(_blueColor.Value, _time.Value).SetAutoKill(false).SetEase(_ease).SetLoops(_loopCount, _loopType);
            }
            return true;          
        }
        /// <summary>
        /// Runs on each state change and reads the state the same way Init does before acting on
        /// the tween.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            // Toggle mode: on true, Restart(true) rewinds and plays forward from the start. On
            // false, PlayBackwards runs from the current position back to the start, so a quick
            // off during the forward run reverses midway.
            if (_canBack)
            {
                if (_switch)
                {
                    _tween.Restart(true);
                }
                else
                {
                    _tween.PlayBackwards();
                }
            }
            else
            {
                if (_switch)
                {
                    _tween.Play();
                }
                else
                {
                    _tween.Pause();
                }
            }           
        }
    }
}
