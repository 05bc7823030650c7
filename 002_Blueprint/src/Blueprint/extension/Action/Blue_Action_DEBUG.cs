/*
 * Builds a console message from several pieces and writes it as a log, warning or error entry.
 * ParaParser reads the level from the first argument and splits the second on '+'. Each piece is
 * sorted as a scripting variable, a formula variable or constant text: its kind goes into
 * _typeList and its data into one of three dictionaries keyed by the same position. OnUpdate walks
 * the list in order, reads current values and joins them with single spaces.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Blueprint.extension.Action {
    public class Blue_Action_DEBUG : BlueActionBehaviour {
        private enum TypeVar {
            BlueVar,
            Var,
            Const
        }

        /// <summary>
        /// The three dictionaries share keys with _typeList indices, so position 2 in the list
        /// finds its data under key 2 in whichever dictionary matches its kind.
        /// </summary>
        private Dictionary<int, IBlueVar> _blueVarDic = new Dictionary<int, IBlueVar>();
        private Dictionary<int, string> _stringDic = new Dictionary<int, string>();
        private Dictionary<int, string> _varDic = new Dictionary<int, string>();
        private List<TypeVar> _typeList = new List<TypeVar>();

        /// <summary>
        /// 0 is log, 1 is warning and 2 is error; the value stays -1 until a valid level has been
        /// parsed.
        /// </summary>
        private int _debugMode = -1;
        private string _separator = " ";
        private bool _switch = false;
        private StringBuilder _strBuilder = new StringBuilder();
        private Expression.impl.VariableToString _toString = new Expression.impl.VariableToString();

        public Blue_Action_DEBUG() {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable) {
            if (StateVar.ExpType == typeof(bool)) {
                _switch = (bool)StateVar.GetValue();
            } else if (StateVar.ExpType == typeof(int)) {
                int tempSwitch = (int)StateVar.GetValue();
                if (tempSwitch == 0) {
                    _switch = false;
                } else {
                    _switch = true;
                }
            }

            if (_switch == true) {
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array) {
            if (para_array.Length != 2) {
                Debug.LogError("DEBUG|调试 响应参数个数错误，应该为2个参数！");
                return false;
            }

            // Clearing first lets ParaParser run again without Dictionary.Add throwing on keys
            // already used by an earlier parse.
            _typeList.Clear();
            _blueVarDic.Clear();
            _varDic.Clear();
            _stringDic.Clear();

            // The English words are matched in any letter case, so "LOG" and "Warning" both work,
            // while the Chinese words must match exactly.
            if (para_array[0].ToLower() == "log" || para_array[0] == "调试") {
                _debugMode = 0;
            } else if (para_array[0].ToLower() == "warning" || para_array[0] == "警告") {
                _debugMode = 1;
            } else if (para_array[0].ToLower() == "error" || para_array[0] == "错误") {
                _debugMode = 2;
            } else {
                Debug.LogError("DEBUG|调试 响应传入参数格式错误，应为Log、Warning或者Error，当前为： " + para_array[0] + "，请检查填入数据！");
                return false;
            }

            // A '+' always separates pieces, so it cannot appear inside constant text; "HP: + *hp"
            // gives the trimmed pieces "HP:" and "*hp".
            string[] array = para_array[1].Split('+');
            for (int i = 0; i < array.Length; i++) {
                array[i] = array[i].Trim();
                if (array[i].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(array[i].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(array[i].Substring(1));
                        // _typeList.Count before the Add is the index this piece will occupy,
                        // which is the key OnUpdate later looks up.
                        _blueVarDic.Add(_typeList.Count, blueVar);
                        _typeList.Add(TypeVar.BlueVar);
                        continue;
                    } else {
                        // A name that is not found is kept as text with its prefix, so a missing
                        // "*hp" prints as "*hp" instead of failing.
                        _stringDic.Add(_typeList.Count, array[i]);
                        _typeList.Add(TypeVar.Const);
                        continue;
                    }
                } else if (array[i].StartsWith("$") == true) {
                    if (FrameworkFormula.IsCreated(ProjectName, array[i].Substring(1))) {
                        _varDic.Add(_typeList.Count, array[i].Substring(1));
                        _typeList.Add(TypeVar.Var);
                        continue;
                    } else {
                        _stringDic.Add(_typeList.Count, array[i]);
                        _typeList.Add(TypeVar.Const);
                        continue;
                    }
                } else {
                    // A piece without a prefix is still tried as a formula variable name first and
                    // becomes text only if no such variable exists.
                    if (FrameworkFormula.IsCreated(ProjectName, array[i]) == true) {
                        _varDic.Add(_typeList.Count, array[i]);
                        _typeList.Add(TypeVar.Var);
                        continue;
                    } else {
                        _stringDic.Add(_typeList.Count, array[i]);
                        _typeList.Add(TypeVar.Const);
                        continue;
                    }
                }
            }

            return true;
        }

        public override void Active() {
            if (StateVar.ExpType == typeof(bool)) {
                _switch = (bool)StateVar.GetValue();
            } else if (StateVar.ExpType == typeof(int)) {
                int tempSwitch = (int)StateVar.GetValue();
                if (tempSwitch == 0) {
                    _switch = false;
                } else {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate() {
            if (_switch == true) {
                _strBuilder.Remove(0, _strBuilder.Length);
                for (int i = 0; i < _typeList.Count; i++) {
                    if (_typeList[i] == TypeVar.Const) {
                        _strBuilder.Append(_stringDic[i]);
                        _strBuilder.Append(_separator);
                        continue;
                    } else if (_typeList[i] == TypeVar.Var) {
                        _strBuilder.Append(FrameworkFormula.GetValueToString(ProjectName, _varDic[i]));
                        _strBuilder.Append(_separator);
                        continue;
                    } else if (_typeList[i] == TypeVar.BlueVar) {
                        _strBuilder.Append(_toString.GetString(_blueVarDic[i].VarType, _blueVarDic[i].GetValue()));
                        _strBuilder.Append(_separator);
                        continue;
                    }
                }

                // Every piece added one trailing space, so dropping the last character removes
                // exactly that space: pieces "HP:" and 100 give "HP: 100 " and then "HP: 100".
                // Split always yields at least one piece, so the builder holds at least one
                // character here.
                _strBuilder.Remove(_strBuilder.Length - 1, 1);

                if (_debugMode == 0) {
                    Debug.Log(_strBuilder.ToString());
                } else if (_debugMode == 1) {
                    Debug.LogWarning(_strBuilder.ToString());
                } else if (_debugMode == 2) {
                    Debug.LogError(_strBuilder.ToString());
                }
            }
        }
    }
}
