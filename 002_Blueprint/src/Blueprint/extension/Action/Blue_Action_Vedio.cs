/*
 * Plays a movie clip in a screen rectangle through a VedioPlay component added to the same game
 * object, switched on or off by the node's boolean state. ParaParser runs first and fills four
 * holders (clip name, position, size, loop flag), either by binding to named BlueVar variables or
 * by parsing literal text. It also loads the clip into the static VedioPlay._movieTexDic cache
 * that other video nodes share. Init and Active read the state value into _switch, and OnUpdate
 * starts or closes playback from the current holder values.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Blueprint.@extension.Tools;
using Motion.MotionPlatform;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_Vedio : BlueActionBehaviour
    {
        /// <summary>
        /// Last value read from the node's boolean state: true means play, false means close.
        /// </summary>
        private bool _switch;
        private bool _played;
        /// <summary>
        /// Created on the first OnUpdate and reused afterwards, so this node adds at most one
        /// VedioPlay to its object.
        /// </summary>
        private VedioPlay _vedioPlay;

        /// <summary>
        /// Default holders used when a parameter is literal text; ParaParser replaces a holder
        /// outright when its parameter names a BlueVar with a leading '*'.
        /// </summary>
        private BlueString _vedioString = new BlueString();
        private BlueVector2 _vedioPos = new BlueVector2();
        private BlueVector2 _vedioSize = new BlueVector2();
        private BlueBool _vedioLoop = new BlueBool();

        public Blue_Action_Vedio()
        {
            // Registers bool as the state type, which Init and Active rely on when they cast
            // StateVar's value.
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Init plays or closes at once rather than waiting for the next update; Active only
            // records the switch, and the change takes effect when OnUpdate next runs.
            _switch = (bool)StateVar.GetValue();
            OnUpdate();
        }

        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            _played = false;
        }

        public override void OnUpdate()
        {

            // StartPlayMovie is called once for each activation that turns the switch on, so a clip
            // that has ended without looping is not started again.
            if (_switch)
            {
                if (_vedioPlay == null)
                {
                    _vedioPlay = gameObject.AddComponent<VedioPlay>();
                }
                // The Rect is built as (x, y, width, height) from position and size; for example
                // position (10, 20) and size (320, 240) gives a 320 by 240 rectangle placed at 10,
                // 20.
                if (!_played)
                    _vedioPlay.StartPlayMovie(_vedioString.Value, new Rect(_vedioPos.Value.x, _vedioPos.Value.y, _vedioSize.Value.x, _vedioSize.Value.y), _vedioLoop.Value);
                _played = true;
            }
            else
            {
                // Both branches create the component if needed, so a close before any play still
                // has an instance to call CloseMovie on.
                if (_vedioPlay == null)
                {
                    _vedioPlay = gameObject.AddComponent<VedioPlay>();
                }
                _vedioPlay.CloseMovie();
                _played = false;
            }

        }
        //节点参数解析
        public override bool ParaParser(string[] para_array)
        {
            // Exactly four parameters in this order: clip name, screen position, size, loop flag;
            // any other count rejects the node.
            if (para_array.Length != 4)
            {
                Debug.LogError("Blue_Action_Vedio|视频播放 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //---------------------------------------------------------------------------------------------第一个参数----------------
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    try
                    {
                        _vedioString = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal clip name is stored as given, with no conversion.
                _vedioString.Value = para_array[0];
            }


            // The clip is loaded from Resources under _Blueprint/Vedio/ once per name and kept in
            // the shared static dictionary, so later nodes using the same name reuse it. A name
            // that fails to load is logged and fails the parse.
            if (!VedioPlay._movieTexDic.ContainsKey(_vedioString.Value))
            {
                MovieTexture media_tex = (MovieTexture)Resources.Load("_Blueprint/Vedio/" + _vedioString.Value);
                if(media_tex == null)
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[0] + "，该视频文件不存在！");
                    return false;
                }
                else
                {
                    VedioPlay._movieTexDic.Add(_vedioString.Value, media_tex);
                }
            }

            //---------------------------------------------------------------------------------------------第2个参数----------------
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    try
                    {
                        _vedioPos  = (BlueVector2)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector2类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // conv_succ starts true and the conversion helper reports bad text through it; the
                // accepted text format is defined by that helper.
                bool conv_succ = true;
                _vedioPos.Value = Motion_Compute.Vector2Conversion(para_array[1], ref conv_succ);
                if (!conv_succ)
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[1] + "，应为Vector2类型，请检查！");
                    return false;
                }
            }

            //---------------------------------------------------------------------------------------------第3个参数----------------
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)) == true)
                {
                    try
                    {
                        _vedioSize = (BlueVector2)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueVector2类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool conv_succ = true;
                _vedioSize.Value = Motion_Compute.Vector2Conversion(para_array[2], ref conv_succ);
                if (!conv_succ)
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[2] + "，应为Vector2类型，请检查！");
                    return false;
                }
            }

            //---------------------------------------------------------------------------------------------第4个参数----------------
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)) == true)
                {
                    try
                    {
                        _vedioLoop = (BlueBool)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueBool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool conv_succ = true;
                // The loop flag is parsed the same way, with Motion_Compute.BoolConversion deciding which texts
                // count as true or false.
                _vedioLoop.Value = Motion_Compute.BoolConversion(para_array[3], ref conv_succ);
                if (!conv_succ)
                {
                    Debug.LogError("Blue_Action_Vedio|视频播放 响应传入参数格式错误： " + para_array[3] + "，应为Bool类型，请检查！");
                    return false;
                }
            }

            // Reached only after all four parameters were bound or parsed.
            return true;
        }
    }
}
