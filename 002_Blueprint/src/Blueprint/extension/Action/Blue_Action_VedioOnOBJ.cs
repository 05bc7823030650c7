/*
 * Shows a cached movie texture on a scene object's first material and plays its sound track
 * through an AudioSource on that object, switched by the node's boolean state. ParaParser binds or
 * parses three values (clip name, target object, loop flag) and loads the clip into
 * VedioPlay._movieTexDic, the same static cache the screen video node fills. Init and Active read
 * the state into _switch; Init also applies it at once, while Active leaves it to the next
 * OnUpdate. OnUpdate looks the clip up by name on every call, so the cache entry must exist by
 * then.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Blueprint.@extension.Tools;
using Motion.MotionPlatform;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_VedioOnOBJ : BlueActionBehaviour
    {
        /// <summary>
        /// True plays the clip on the object; false stops it and clears the texture.
        /// </summary>
        private bool _switch;
        private bool _played;
        private BlueString _vedioString = new BlueString();
        private BlueGameObject _vedioOBJ = new BlueGameObject();
        private BlueBool _vedioLoop = new BlueBool();

        public Blue_Action_VedioOnOBJ()
        {
            // Registers bool as the state type that Init and Active cast StateVar's value to.
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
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

            if (_switch)
            {
                // The loop flag is written onto the shared MovieTexture on each update, so every
                // node using the same clip name sees the last value written.
                VedioPlay._movieTexDic[_vedioString.Value].loop = _vedioLoop.Value;
                // Only materials[0] is changed; any other materials on the renderer keep their
                // textures.
                _vedioOBJ.Value.GetComponent<Renderer>().materials[0].mainTexture = VedioPlay._movieTexDic[_vedioString.Value] as Texture;
                // The AudioSource is added once and reused, and its clip is set to the movie's
                // audio track on every update.
                if (_vedioOBJ.Value.GetComponent<AudioSource>() == null)
                {
                    _vedioOBJ.Value.AddComponent<AudioSource>();
                }
                _vedioOBJ.Value.GetComponent<AudioSource>().clip = VedioPlay._movieTexDic[_vedioString.Value].audioClip;
                _vedioOBJ.Value.GetComponent<AudioSource>().loop = _vedioLoop.Value;
                // Play starts only when the texture is not already playing, so repeated updates
                // while the switch is on do not restart the movie; the audio source is started at
                // the same moment so sound begins with the picture.
                if (!VedioPlay._movieTexDic[_vedioString.Value].isPlaying && !_played)
                {
                    VedioPlay._movieTexDic[_vedioString.Value].Play();
                    _vedioOBJ.Value.GetComponent<AudioSource>().Play();
                }
                _played = true;
            }
            else
            {
                // Stop acts on the shared texture, so it also stops the clip for any other object
                // showing the same name; the material texture is set to null so no frame stays
                // visible.
                VedioPlay._movieTexDic[_vedioString.Value].Stop();
                AudioSource audio_src = _vedioOBJ.Value.GetComponent<AudioSource>();
                if (audio_src != null)
                {
                    audio_src.Stop();
                }
                _played = false;
                _vedioOBJ.Value.GetComponent<Renderer>().materials[0].mainTexture = null;
            }

        }
        //节点参数解析
        public override bool ParaParser(string[] para_array)
        {
            // Exactly three parameters in this order: clip name, target object, loop flag.
            if (para_array.Length != 3)
            {
                Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应需要3个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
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
                        Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _vedioString.Value = para_array[0];
            }


            // Same load-once caching as the screen video node: the clip is read from Resources
            // under _Blueprint/Vedio/ and added to the shared dictionary if the name is new.
            if (!VedioPlay._movieTexDic.ContainsKey(_vedioString.Value))
            {
                MovieTexture media_tex = (MovieTexture)Resources.Load("_Blueprint/Vedio/" + _vedioString.Value);
                if (media_tex == null)
                {
                    Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[0] + "，该视频文件不存在！");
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
                        _vedioOBJ = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal is looked up in the scene once, at parse time, so OnUpdate uses
                // whatever object was found then.
                _vedioOBJ.Value = GameObjectTools.FindGameObject(para_array[1]);
            }

            //---------------------------------------------------------------------------------------------第3个参数----------------
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)) == true)
                {
                    try
                    {
                        _vedioLoop = (BlueBool)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueBool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool conv_succ = true;
                // The loop flag text is converted by Motion_Compute.BoolConversion, which reports bad text
                // through conv_succ.
                _vedioLoop.Value = Motion_Compute.BoolConversion(para_array[2], ref conv_succ);
                if (!conv_succ)
                {
                    Debug.LogError("Blue_Action_VedioOnOBJ|物体上视频播放 响应传入参数格式错误： " + para_array[2] + "，应为Bool类型，请检查！");
                    return false;
                }
            }

            // Reached only after all three parameters were bound or parsed.
            return true;
        }
    }
}
