/*
 * Records, for each scene trigger, the frame ranges during which it was active, and replays them:
 * Active fires, through TriggerTableManager, every trigger whose ranges cover the given frame.
 * Ranges are built either while recording or by TriggerParse. When recording, AddNewTrigger opens
 * a range, AddNewEnd closes it and End fixes the frame count. TriggerParse reads the text that
 * ToRowString produces. Each counter stores its ranges as a flat list of start and end pairs, with
 * -1 marking a range not yet closed.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint;
using Blueprint.framework;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Text;


namespace Blueprint.TEE
{
    /// <summary>
    /// Holds a flat list [start0,end0,start1,end1,...]. The list is a reference type, so struct
    /// copies taken from a dictionary still update the same ranges.
    /// </summary>
    public struct TEETriggerCounter
    {
        private List<int> _frameRange;
        private StringBuilder _builder;
        /// <summary>
        /// A default-constructed counter has no list and reports 0 for both StartFrame and
        /// EndFrame.
        /// </summary>
        public int StartFrame
        {
            get
            {
                if (_frameRange != null)
                {
                    return _frameRange[0];
                }
                return 0;
            }
        }

        public int EndFrame
        {
            get
            {
                if (_frameRange != null)
                {
                    return _frameRange[_frameRange.Count - 1];
                }
                return 0;
            }
        }

        /// <summary>
        /// Opens the first range as [start_frame, -1].
        /// </summary>
        public TEETriggerCounter(int start_frame)
        {
            _frameRange = new List<int>();
            _frameRange.Add(start_frame);
            _frameRange.Add(-1);
            _builder = new StringBuilder();
        }

        public void SetStartFrame(int start_frame)
        {

        }

        public void SetEndFrame(int end_frame)
        {

        }

        /// <summary>
        /// Appends a new open pair [new_start_frame, -1]; an error is logged when the previous
        /// range is still open, but the pair is added anyway.
        /// </summary>
        public void AddNewStart(int new_start_frame)
        {
            if (EndFrame == -1)
            {
                UnityEngine.Debug.LogError("TEE Trigger Counter出错，不应该存在该情况，加入New Start Frame Index，此时EndFrame不是-1，而是" + EndFrame + "！");
            }
            _frameRange.Add(new_start_frame);
            _frameRange.Add(-1);
        }


        public void AddNewEnd(int new_end_frame)
        {
            //只看当前的末尾标记和倒数第二个标记的值，把当前的末尾标记为赋值，而不是添加
            if (EndFrame == -1)//之前曾经添加的帧都结束了，把现在的设置为终结帧
            {
                // When the last range is already closed it is left untouched, so a second end for
                // the same range is ignored.
                _frameRange[_frameRange.Count - 1] = new_end_frame;
            }
        }

        /// <summary>
        /// Frames before the first start are outside. While the last range is still open, every
        /// frame from the first start onwards counts. Otherwise each pair is checked inclusively:
        /// with (2,5,8,10), frame 6 is outside and frames 5 and 9 are inside.
        /// </summary>
        public bool InTheRange(int frame_index)
        {
            //起始帧判定
            if (frame_index < StartFrame)
            {
                return false;
            }
            //无结束帧判定
            if (EndFrame == -1)
            {
                return true;
            }
            //多时间段判定，检查成对数据            

            int count = _frameRange.Count / 2;
            for (int i = 0; i < count; i++)
            {
                if (frame_index >= _frameRange[2 * i])
                {
                    if (_frameRange[2 * i + 1] == -1 || frame_index <= _frameRange[2 * i + 1])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override string ToString()
        {
            _builder.Remove(0, _builder.Length);
            _builder.Append("(");
            foreach (var item in _frameRange)
            {
                _builder.Append(item.ToString());
                _builder.Append(",");
            }
            // Turns the trailing comma into the closing bracket, giving for example "(2,5,8,10)",
            // the same shape TriggerParse reads back.
            _builder.Replace(",", ")", _builder.Length - 1, 1);
            return _builder.ToString();
        }
    }

    public class TEETriggerUnit : ITEETrigger, IAutoPlay
    {
        private int _frameCount;
        public int FrameCount
        {
            get
            {
                return _frameCount;
            }
        }
        /// <summary>
        /// Maps trigger id to its frame ranges; ids take the form first.second, the two parts that
        /// Active passes to TriggerTableManager.
        /// </summary>
        private Dictionary<string, TEETriggerCounter> _triggerInfo = new Dictionary<string, TEETriggerCounter>();

        private StringBuilder _builder = new StringBuilder();

        private List<string> _keyList = new List<string>();//过渡当，解决枚举是否发生改变的问题

        public TEEMotionTyep Identifier
        {
            get { return TEEMotionTyep.Auto; }
        }

        public TEETriggerUnit()
        { }

        public void Active(int frames)
        {

            // Only ids captured in _keyList by End or TriggerParse are checked, so a trigger added
            // later does not fire until one of those runs again. SendEvent is called once for each
            // covering id on each call.
            for (int i = 0; i < _keyList.Count; i++)
            {
                if (_triggerInfo[_keyList[i]].InTheRange(frames))
                {
                    // The id must contain a dot; its first two dot-separated parts select the
                    // trigger instance.
                    string[] info = _keyList[i].Split('.');
                    BlueViewBehaviour component = TriggerTableManager.GetTriggerInstance(Blueprint_TEE_Global.PROJECT_NAME, info[0], info[1], "");
                    if (component != null)
                    {
                        component.SendEvent();
                    }
                }
            }
        }

        /// <summary>
        /// 添加或延续触发器
        /// </summary>
        /// <param name="trigger_id"></param>
        /// <param name="frame_count"></param>
        public void AddContinuousTrigger(string trigger_id, int frame_count)
        {
        }

        /// <summary>
        /// 创建新触发器
        /// </summary>
        /// <param name="trigger_id"></param>
        /// <param name="start_frame"></param>
        public void AddNewTrigger(string trigger_id, int start_frame)
        {
            if (!_triggerInfo.ContainsKey(trigger_id))
            {
                _triggerInfo.Add(trigger_id, new TEETriggerCounter(start_frame));
            }
            else//此时之前已经存在了
            {
                // The method runs on a copy of the stored struct, but it still appends to the
                // shared range list.
                _triggerInfo[trigger_id].AddNewStart(start_frame);
            }
        }

        public void AddNewEnd(string trigger_id, int end_frame)
        {
            if (_triggerInfo.ContainsKey(trigger_id))
            {
                // value is a copy of the struct, but AddNewEnd writes into the list it shares with
                // the stored one, so the change sticks.
                var value = _triggerInfo[trigger_id];
                value.AddNewEnd(end_frame);
            }
            else
            {
                UnityEngine.Debug.LogWarning("TEE Trigger Unit出错，不应该存在该情况，Trigger ID：" + trigger_id + "，该ID未创建，当前帧：" + end_frame + "！");
            }

        }

        public void End(int frame_count)
        {
            // Fixes the total frame count and snapshots the trigger ids that Active will walk.
            _frameCount = frame_count;
            _keyList = new List<string>(_triggerInfo.Keys);
        }

        public bool HasTrigger(string trigger_id)
        {
            if (_triggerInfo.ContainsKey(trigger_id))
            {
                return true;
            }
            return false;
        }

        public void Play()
        {
        }

        public void Pause(bool set_pause)
        {
        }

        public void SpeedUp()
        {
        }

        public void SlowDown()
        {
        }

        public void SpeedReset()
        {
        }

        public void Next()
        {
        }

        public void Back()
        {
        }

        public void Stop()
        {
        }

        public void ProcessControl(float process_rate)
        {
        }

        public bool IsTimesUp(float current_time)
        {
            return false;
        }

        public void AddTrigger(string trigger_id)
        {
        }

        public string[] ToRowString()
        {
            // Row layout is ["AUTO", frame count, info], where info joins entries such as
            // "A.B(2,5)" with '&'; TriggerParse takes the last two fields back.
            return new string[] { "AUTO", _frameCount.ToString(), TriggerInfo() };
        }

        private string TriggerInfo()
        {
            _builder.Remove(0, _builder.Length);
            foreach (var item in _triggerInfo.Keys)
            {
                _builder.Append(item);
                _builder.Append(_triggerInfo[item].ToString());
                _builder.Append("&");
            }
            if (_builder.Length > 0)
            {
                _builder.Remove(_builder.Length - 1, 1);
            }
            return _builder.ToString();
        }

        public void TriggerParse(string count, string data)
        {
            //单引号：'（

            Clear();
            // Rebuilds the unit from ToRowString's text, replacing everything recorded before.
            // Example: "A.B(3,7,10,12)" gives ranges 3–7 and 10–12 for id A.B. Full-width brackets
            // and commas are accepted, and int.Parse throws on a count or frame that is not a
            // number.
            _frameCount = int.Parse(count);
            string[] triggers = data.Split('&');
            for (int i = 0; i < triggers.Length; i++)
            {
                triggers[i] = triggers[i].Trim();
                triggers[i]=triggers[i].Replace('（', '(');
                int sep = triggers[i].IndexOf('(');
                // An entry with no bracket, or with the bracket at position 0 and so no id, is
                // skipped silently; the last character is dropped as the closing bracket.
                if (sep > 0)//数据有可能为(0,2)的格式
                {
                    string str_trigger = triggers[i].Substring(0, sep);
                    string str_frame = triggers[i].Substring(sep + 1);
                    str_frame = str_frame.Remove(str_frame.Length - 1, 1);
                    string[] str_frames = str_frame.Split(new char[] {',', '，' });
                    // An odd number of frames cannot form start and end pairs, so that trigger is
                    // logged and skipped.
                    if (str_frames.Length % 2 != 0)
                    {
                        UnityEngine.Debug.LogError("帧个数不对！");
                    }
                    else
                    {
                        int l = str_frames.Length / 2;
                        for (int j = 0; j < l; j++)
                        {
                            this.AddNewTrigger(str_trigger, int.Parse(str_frames[2 * j]));
                            this.AddNewEnd(str_trigger, int.Parse(str_frames[2 * j + 1]));
                        }
                    }
                }
            }
            _frameCount = int.Parse(count);//主动转换，拿到计数
            // Refreshed here because Active only walks this snapshot.
            _keyList = new List<string>(_triggerInfo.Keys);
        }

        private void Clear()
        {
            _triggerInfo.Clear();
            _frameCount = 0;
        }

        public bool IsFinished()
        {
            return true;
        }
    }
}
