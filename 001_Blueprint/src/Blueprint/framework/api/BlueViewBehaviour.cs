/*
 * Abstract base for trigger components that fire a trigger id into the state machines tied to
 * them. Setup goes through AddTriggerID, which builds the "object.trigger" id, through AddStateFSM
 * and AddObject, which add the targets, and through SetLogical, which adds an optional guard
 * expression. SendEvent fires only when a trigger id is set and the guard is absent or true.
 * EventProcess then writes the id into the project's formula values and passes it to every target,
 * clearing the state-id values before each one. Update drives OnUpdate each frame for every-frame
 * triggers, and OnEnter drives it once for the rest.
 */
using System;
using System.Collections;
using UnityEngine;
using Blueprint.framework.impl;
using Expression.api;
using Expression.impl;

namespace Blueprint.framework.api
{
    public abstract class BlueViewBehaviour : MonoBehaviour
    {
        private string _triggerID = "";
        private Action<string> _activeState;
        private bool _isReParserPara;
        private string[] _paraArray;
        private string _packageName = "";
        private string _objectID = "";
        private string _id = "";
        private bool _isGloble;
        private bool _isRecordTrigger;
        /// <summary>
        /// True by default, so OnUpdate runs from Update unless SetEveryFrame(false) is called.
        /// </summary>
        private bool _isEveryFrame = true;
        /// <summary>
        /// Holds BlueprintFSM and BlueprintObject entries mixed; the event is delivered to them in
        /// the order they were added.
        /// </summary>
        private ArrayList _associatedObj = new ArrayList();
        /// <summary>
        /// When null, SendEvent fires with no condition.
        /// </summary>
        private ExpressionTree _logicalExp;

        public string TriggerID
        {
            get { return _triggerID; }
        }

        public bool IsEveryFrame
        {
            get { return _isEveryFrame; }
        }

        public bool IsReParserPara
        {
            get { return _isReParserPara; }
        }

        public bool IsGloble
        {
            get { return _isGloble; }
        }

        public bool IsRecordTrigger
        {
            get { return _isRecordTrigger; }
        }

        public string ProjectName { get; set; }

        public void Record()
        {
            _isRecordTrigger = true;
        }

        public void SetLogical(ExpressionTree exp)
        {
            _logicalExp = exp;
        }

        public void AddStateFSM(BlueprintFSM fsm)
        {
            _associatedObj.Add(fsm);
        }

        public void AddObject(BlueprintObject obj)
        {
            _associatedObj.Add(obj);
        }

        public void SetPackageName(string package_name)
        {
            _packageName = package_name;
        }

        /// <summary>
        /// 添加触发响应的ID
        /// </summary>
        /// <param name="trigger_id">触发响应ID</param>
        /// <param name="object_id">触发器所在对象ID</param>
        public void AddTriggerID(string trigger_id, string object_id)
        {
            // Example: object "Door" with trigger "Open" gives _id "Door.Open", the string the
            // state machines receive.
            _triggerID = trigger_id;
            _objectID = object_id;
            _id = _objectID + "." + trigger_id;
        }

        /// <summary>
        /// 外界通过此方法添加监听
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        public void AddListener(string id, Action<string> callback)
        {
            // Replaces only the trigger id; _id and _objectID keep what AddTriggerID set. The
            // callbacks pile up on the delegate.
            _triggerID = id;
            _activeState += callback;
        }

        /// <summary>
        /// 用于向外界发送触发事件，通知事件监听者可以有行为了；
        /// </summary>
        public void SendEvent()
        {
            // An empty trigger id means nothing fires.
            if (_triggerID != "")
            {
                if (_logicalExp == null)
                {
                    EventProcess(_objectID, _triggerID);
                }
                else
                {
                    // The guard must evaluate to a bool: another type throws InvalidCastException,
                    // and a null result throws as well.
                    if ((bool)_logicalExp.Evaluate() == true)
                    {
                        EventProcess(_objectID, _triggerID);
                    }
                }
            }
        }

        /// <summary>
        /// 触发事件被激活后的处理部分。
        /// </summary>
        /// <param name="object_id">触发关联的对象ID</param>
        /// <param name="trigger_id">相应触发ID。</param>
        private void EventProcess(string object_id, string trigger_id)
        {
            // The same id is written under two keys, one Chinese and one English, so a lookup by
            // either name sees it.
            FrameworkFormula.ChangeValue(ProjectName, "激活触发", _id);
            FrameworkFormula.ChangeValue(ProjectName, "ActiveTrigger", _id);
            StateGlobalVar.IsTriggerIDSet = true;
            if (_activeState != null)
            {
                _activeState(trigger_id);
            }
            for (int i = 0; i < _associatedObj.Count; ++i)
            {
                // This is reset before each target, so every state machine starts with no state id
                // set.
                StateGlobalVar.IsStateIDSet = false;
                FrameworkFormula.ChangeValue(ProjectName, "关联状态", "");
                FrameworkFormula.ChangeValue(ProjectName, "StateID", "");
                // A BlueprintObject passes the id to each of its state machines. Any other entry
                // is cast to a single BlueprintFSM.
                if (_associatedObj[i].GetType() == typeof(BlueprintObject))
                {
                    BlueprintObject blueprintObj = (BlueprintObject)_associatedObj[i];
                    for (int j = 0; j < blueprintObj.StateFSM.Count; ++j)
                    {
                        blueprintObj.StateFSM[j].ReceiveEvent(_id);
                    }
                }
                else
                {
                    BlueprintFSM fsm = (BlueprintFSM)(_associatedObj[i]);
                    (fsm).ReceiveEvent(_id);
                }
            }
        }

        /// <summary>
        /// 解析参数，解析后的参数为最终执行的参数，未编译-编译-都会运行；
        /// </summary>
        /// <param name="para_array">数组中，每个下标为一个解析好的参数；</param>
        /// <returns></returns>
        public virtual bool ParaParser(string[] para_array)
        {
            return true;
        }

        /// <summary>
        /// Enabling again also refreshes the parameters when re-parsing is on.
        /// </summary>
        public void Enabled()
        {
            this.enabled = true;
            ReParserPara();
        }

        /// <summary>
        /// Global triggers stay enabled.
        /// </summary>
        public void Disabled()
        {
            if (!_isGloble)
            {
                this.enabled = false;
            }
        }

        /// <summary>
        /// 进入状态，状态激活时，被调用一次
        /// </summary>
        public virtual void OnEnter()
        {
            //不是每帧执行的时候，则直接调用OnUpdate方法
            if (_isEveryFrame == false)
            {
                // One-shot triggers do their work once on entering the state instead of every
                // frame.
                OnUpdate();
            }
        }

        /// <summary>
        /// 退出状态机，状态机关闭时被调用
        /// </summary>
        public virtual void OnExit()
        {

        }

        public void SetEveryFrame(bool is_every)
        {
            _isEveryFrame = is_every;
        }

        public void SetReParser(bool has_to_reParser)
        {
            _isReParserPara = has_to_reParser;
        }

        public void SetParserPara(string[] para)
        {
            _paraArray = para;
        }

        private void ReParserPara()
        {
            if (_isReParserPara && _paraArray != null)
            {
                string[] paras = BlueStringFormat.GetParaArrayAll(ProjectName, _paraArray, _packageName);
                ParaParser(paras);
            }
        }

        public void SetGlobal(bool is_global)
        {
            _isGloble = is_global;
        }

        private void Update()
        {
            // Updates run when the play state is Empty, when this trigger is not recorded, or
            // while recording. A recorded trigger therefore pauses in any other play state.
            if (StateGlobalVar.CurrentPlayState == PlayState.Empty || !_isRecordTrigger || StateGlobalVar.CurrentPlayState == PlayState.Recording)
            {
                if (_isEveryFrame)
                {
                    OnUpdate();
                }
            }
        }

        public virtual void OnUpdate() { }
    }
}
