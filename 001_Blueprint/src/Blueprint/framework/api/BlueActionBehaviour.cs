/*
 * Abstract base for behaviours that respond to one bound state variable. The owner fills it
 * through the setters: the state, the object, the flags and the raw parameter strings. TypeCheck
 * compares the state's type with the types a subclass registered through AddType. Each Action call
 * can first re-parse the parameters through BlueStringFormat into ParaParser, then runs the
 * subclass's Active. One-shot behaviours then get OnUpdate once, while every-frame behaviours get
 * it from Unity's Update as long as the global play state is not Empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.api
{
    public abstract class BlueActionBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Types the bound state may have; an empty list accepts any type.
        /// </summary>
        private List<Type> _allowType = new List<Type>();
        private StateVariable _stateVar;//关联状态
        protected GameObject BlueObject;//关联对象
        private bool _isEveryFrame;
        private bool _isReParserPara;
        private string[] _paraArray;
        private string _packageName = "";
        private bool _isGloble;

        public string ProjectName { get; set; }
        protected StateVariable StateVar
        {
            get { return _stateVar; }
        }

        /// <summary>
        /// Null when no state is bound yet.
        /// </summary>
        public Type ExpType
        {
            get
            {
                if (_stateVar != null)
                {
                    return _stateVar.ExpType;
                }
                else
                {
                    return null;
                }
            }
        }

        public abstract void Init(StateVariable state_variable);

        public abstract void Active();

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

        public void SetEveryFrame(bool is_every)
        {
            _isEveryFrame = is_every;
        }

        public void SetPackageName(string package_name)
        {
            _packageName = package_name;
        }

        public void SetReParser(bool has_to_reParser)
        {
            _isReParserPara = has_to_reParser;
        }

        public void SetParserPara(string[] para)
        {
            _paraArray = para;
        }

        /// <summary>
        /// Runs only when the re-parse flag is set and parameters were given; the bool from
        /// ParaParser is not checked here.
        /// </summary>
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

        public void StateSetter(StateVariable state_variable)
        {
            _stateVar = state_variable;
        }

        public void SetValue(object new_value)
        {
            _stateVar.SetValue(new_value);
        }

        public void ObjectSetter(GameObject blue_object)
        {
            BlueObject = blue_object;
        }

        protected void AddType(Type allow_type)
        {
            _allowType.Add(allow_type);
        }

        /// <summary>
        /// 值类型检查，类型不匹配时，返回false，并终止Start方法执行；
        /// </summary>
        /// <returns></returns>
        public bool TypeCheck()
        {
            // Passes when no types are registered or when the state's ExpType equals one of them
            // exactly; a derived type of a registered one does not match.
            if (_stateVar != null)
            {
                if (_allowType.Count == 0)
                {
                    return true;
                }
                for (var i = 0; i < _allowType.Count; i++)
                {
                    if (_stateVar.ExpType == _allowType[i])
                    {
                        return true;
                    }
                }
            }
            // The error names the state, its type, this behaviour's type and every accepted type.
            string str = "当前状态ID：" + _stateVar.GetName() + "，当前状态类型：" + _stateVar.ExpType.ToString() + "，当前响应类型：" + GetType() + "，当前响应接收类型：";
            for (var i = 0; i < _allowType.Count; i++)
            {
                str += _allowType[i].ToString() + "，";
            }
            str += "状态值类型与响应类型不匹配！";
            Debug.LogError(str);
            return false;
        }

        public virtual bool ParaParser(string[] para_array)
        {
            return true;
        }

        /// <summary>
        /// Parameters are refreshed first so that Active sees the current values. After Active,
        /// OnUpdate runs once here only when the behaviour is not every-frame.
        /// </summary>
        public void Action()
        {
            ReParserPara();
            Active();
            if (!_isEveryFrame)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Unity calls this each frame while the component is enabled. Every-frame behaviours only
        /// update while the play state is not Empty.
        /// </summary>
        private void Update()
        {
            if (StateGlobalVar.CurrentPlayState != PlayState.Empty && _isEveryFrame)
            {
                OnUpdate();
            }
        }

        public virtual void OnUpdate() { }
    }
}
