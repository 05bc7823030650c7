/*
 * The motion group MotionCoroutine plays. FactoryCreate hands a sheet row to the parse manager
 * that PlatformExtension.xls registers for the row's symbol; the manager's parsers add plain
 * motions to _motionList and chains to _complexMotionList. Init starts every plain motion and the
 * first motion of each chain; the chain's later motions (Future) follow one after another, each
 * starting when the one before it ends. Move, Pause, ChangeRate and TimesUp are handed to every
 * motion; once all of them are up, the group is post-processed (each motion put in its end state),
 * once per Init.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// Holds one group of motions parsed from sheet rows and plays them together; Init has to run
    /// before Move and TimesUp, since it lays out the chains' times and states.
    /// </summary>
    public class Motion_Factory
    {
        /// <summary>
        /// 单个运动队列
        /// </summary>
        public List<IMotion> _motionList = new List<IMotion>();
        /// <summary>
        /// 复合运动队列：每个子队列中的运动依次播放
        /// </summary>
        public List<IList<IMotion>> _complexMotionList = new List<IList<IMotion>>();
        /// <summary>
        /// 本组运动是否已完成后期处理
        /// </summary>
        bool _postProcessed = false;

        /// <summary>
        /// 运动个数
        /// </summary>
        public int Count
        {
            // A chain counts once, however many motions it holds.
            get { return _motionList.Count + _complexMotionList.Count; }
        }

        /// <summary>
        /// 运动组的时长：单个运动的最长时间与复合运动各自总时间中的最大值
        /// </summary>
        public float Time
        {
            get
            {
                // Plain motions give their end times; a chain gives the sum of its durations,
                // because Init runs its motions back to back from zero. A plain motion ending at 4
                // and a chain of 2 and 3 seconds give 5.
                float time = 0f;
                for (int i = 0; i < _motionList.Count; i++)
                {
                    time = Mathf.Max(time, _motionList[i].EndTime);
                }
                for (int i = 0; i < _complexMotionList.Count; i++)
                {
                    float chainTime = 0f;
                    for (int j = 0; j < _complexMotionList[i].Count; j++)
                    {
                        chainTime += _complexMotionList[i][j].EndTime - _complexMotionList[i][j].StartTime;
                    }
                    time = Mathf.Max(time, chainTime);
                }
                return time;
            }
        }

        /// <summary>
        /// 运动组中的提示运动
        /// </summary>
        public TipsMotion HasTipsMotion
        {
            get
            {
                // Only plain motions are searched and the first TipsMotion found is returned;
                // motions inside chains are not looked at.
                for (int i = 0; i < _motionList.Count; i++)
                {
                    if (_motionList[i] is TipsMotion)
                        return (TipsMotion)_motionList[i];
                }
                return null;
            }
        }

        /// <summary>
        /// 运动组中的引出线运动
        /// </summary>
        public DoLabelMotion ExtensionLineInstance
        {
            get
            {
                // Same search, for the first DoLabelMotion among plain motions.
                for (int i = 0; i < _motionList.Count; i++)
                {
                    if (_motionList[i] is DoLabelMotion)
                        return (DoLabelMotion)_motionList[i];
                }
                return null;
            }
        }

        /// <summary>
        /// 引出线运动有待朗读的标签
        /// </summary>
        public bool HasExtensionLineVoice
        {
            // The label lists are static, so this reads the waiting labels shared by every
            // DoLabelMotion.
            get { return ExtensionLineInstance != null && DoLabelMotion.Label_obj2.Count > 0; }
        }

        /// <summary>
        /// 根据运动标志符解析表格行，生成运动
        /// </summary>
        public bool FactoryCreate(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table)
        {
            // An unregistered symbol is logged and the row rejected.
            if (!Motion_Data.FucntionParseDic.ContainsKey(motion_symbol))
            {
                Debug.LogError("运动标志符：" + motion_symbol + "，运动平台配置表中没有该标志符的解析类，请检查！");
                return false;
            }
            // The registered class name is resolved in the Motion.MotionPlatform namespace; a name
            // with no type behind it rejects the row.
            Type managerType = Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.FucntionParseDic[motion_symbol]);
            if (managerType == null)
                return false;
            // A new manager is made for each row through its parameterless constructor; the cast
            // throws if the type is not an IMotionInfoManager.
            IMotionInfoManager infoManager = (IMotionInfoManager)Activator.CreateInstance(managerType);
            // The manager appends what it parses to this group's two lists, and its result is the
            // row's result.
            return infoManager.InfoGet(motion_symbol, state, data_row, row_id, group_table, _motionList, _complexMotionList);
        }

        public void Init()
        {
            // Clearing the flag lets PostProcess run again for this play of the group.
            _postProcessed = false;
            for (int i = 0; i < _motionList.Count; i++)
            {
                _motionList[i].Init();
            }
            for (int i = 0; i < _complexMotionList.Count; i++)
            {
                // 复合运动依次衔接：后一个运动在前一个结束时开始
                float startTime = 0f;
                // Each chain is laid out again from zero, keeping every motion's duration:
                // durations 2 and 3 give [0,2] and [2,5]. The duration is read from the current
                // times, so running Init again gives the same layout.
                for (int j = 0; j < _complexMotionList[i].Count; j++)
                {
                    IMotion motion = _complexMotionList[i][j];
                    float duration = motion.EndTime - motion.StartTime;
                    motion.StartTime = startTime;
                    motion.EndTime = startTime + duration;
                    // Only the first motion is Active and initialised; the rest wait as Future
                    // until Move reaches them.
                    motion.State = (j == 0) ? CurrentState.Active : CurrentState.Future;
                    startTime = motion.EndTime;
                }
                if (_complexMotionList[i].Count > 0)
                    _complexMotionList[i][0].Init();
            }
        }

        public void Move(float current_time, float speed_rate, float delta_time)
        {
            for (int i = 0; i < _motionList.Count; i++)
            {
                // Plain motions are moved on every call; stopping at their end is left to their
                // own Move and TimesUp.
                _motionList[i].Move(current_time, speed_rate, delta_time);
            }
            for (int i = 0; i < _complexMotionList.Count; i++)
            {
                IList<IMotion> chain = _complexMotionList[i];
                // Only the first Active motion of a chain is handled, and the break stops after
                // it, so a chain moves on at most one motion per call. The next motion is
                // initialised at once but first moves on the following call. A chain whose motions
                // are all Old is passed over.
                for (int j = 0; j < chain.Count; j++)
                {
                    if (chain[j].State != CurrentState.Active)
                        continue;
                    if (chain[j].TimesUp(current_time))
                    {
                        chain[j].PostProcess();
                        chain[j].State = CurrentState.Old;
                        if (j + 1 < chain.Count)
                        {
                            chain[j + 1].State = CurrentState.Active;
                            chain[j + 1].Init();
                        }
                    }
                    else
                    {
                        chain[j].Move(current_time, speed_rate, delta_time);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 暂停或继续
        /// </summary>
        public void Pause(bool play_status)
        {
            // The shared pause flag is set first, then every motion is told, including chain
            // motions not yet started or already finished.
            Motion_Data.PauseControl = play_status;
            for (int i = 0; i < _motionList.Count; i++)
            {
                _motionList[i].Pause(play_status);
            }
            for (int i = 0; i < _complexMotionList.Count; i++)
            {
                for (int j = 0; j < _complexMotionList[i].Count; j++)
                {
                    _complexMotionList[i][j].Pause(play_status);
                }
            }
        }

        /// <summary>
        /// 改变速度：各运动先按原速度比率重算结束时间，再记录新的速度比率
        /// </summary>
        public void ChangeRate(float current_rate, float current_time)
        {
            // Each motion gets the new rate while Motion_Data.SpeedRate still holds the old one,
            // so it can scale its remaining time by old over new; the shared value changes only
            // afterwards. A CursorMotion ending at 10, at time 4, sped from 1 to 2, now ends at 4
            // + 6·1/2 = 7.
            for (int i = 0; i < _motionList.Count; i++)
            {
                _motionList[i].ChangeRate(current_rate, current_time);
            }
            for (int i = 0; i < _complexMotionList.Count; i++)
            {
                for (int j = 0; j < _complexMotionList[i].Count; j++)
                {
                    _complexMotionList[i][j].ChangeRate(current_rate, current_time);
                }
            }
            Motion_Data.SpeedRate = current_rate;
        }

        /// <summary>
        /// 所有运动都已到时间（到时间后进行后期处理）
        /// </summary>
        public bool TimesUp(float current_time)
        {
            bool timesUp = true;
            // Every plain motion is asked, with no early exit, because some do work in TimesUp
            // (CursorMotion puts the cursor at its end point).
            for (int i = 0; i < _motionList.Count; i++)
            {
                if (!_motionList[i].TimesUp(current_time))
                    timesUp = false;
            }
            for (int i = 0; i < _complexMotionList.Count; i++)
            {
                for (int j = 0; j < _complexMotionList[i].Count; j++)
                {
                    // A chain is done only when all of its motions are Old.
                    if (_complexMotionList[i][j].State != CurrentState.Old)
                        timesUp = false;
                }
            }
            // An empty group is up at once; the flag in PostProcess stops later calls from
            // post-processing again.
            if (timesUp)
                PostProcess();
            return timesUp;
        }

        public void PostProcess()
        {
            // Runs at most once per Init or Clear.
            if (_postProcessed)
                return;
            _postProcessed = true;
            for (int i = 0; i < _motionList.Count; i++)
            {
                _motionList[i].PostProcess();
            }
            // 复合运动中未完成的运动依次开始并完成
            for (int i = 0; i < _complexMotionList.Count; i++)
            {
                IList<IMotion> chain = _complexMotionList[i];
                // Once the Active motion is finished the next one becomes Active and is
                // initialised, and the loop reaches it straight away, so every motion from the
                // Active one to the end of the chain is started and finished in this one call.
                for (int j = 0; j < chain.Count; j++)
                {
                    if (chain[j].State != CurrentState.Active)
                        continue;
                    chain[j].PostProcess();
                    chain[j].State = CurrentState.Old;
                    if (j + 1 < chain.Count)
                    {
                        chain[j + 1].State = CurrentState.Active;
                        chain[j + 1].Init();
                    }
                }
            }
        }

        /// <summary>
        /// Empties both lists without post-processing the motions in them.
        /// </summary>
        public void Clear()
        {
            _postProcessed = false;
            _motionList.Clear();
            _complexMotionList.Clear();
        }
    }
}
