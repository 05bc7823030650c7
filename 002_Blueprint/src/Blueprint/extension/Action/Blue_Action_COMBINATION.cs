/*
 * Keeps named groups of child actions and makes one group current at a time, switching between
 * them by a string state. Every group ID has the same length: all characters but the last form a
 * level prefix, and the last character is an index written in 0-9, a-z, A-Z. ParaParser builds the
 * children as components on a holder GameObject. For each child it records the value to apply when
 * its group becomes current and the value to apply when the group stops being current. Init
 * applies those values without activating the children, while Active reads the state either as a
 * direct ID or as a level command ending in =, <, + or -.
 */
using System.Collections.Generic;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_COMBINATION:BlueActionBehaviour
    {

        /// <summary>
        /// Holder for every child action component, created by ParaParser and destroyed in
        /// OnDestroy.
        /// </summary>
        private GameObject _scriptObj;
        private List<string> numberID = new List<string>(); 
        /// <summary>
        /// Level "0" IDs that were added automatically and not yet declared explicitly.
        /// </summary>
        private HashSet<string> _autoZeroID = new HashSet<string>();
        /// <summary>
        /// Maps a group ID to its child actions in declaration order; a child's position in this
        /// list is the key used by the two state maps.
        /// </summary>
        private Dictionary<string, List<BlueActionBehaviour>> _respondModule = new Dictionary<string, List<BlueActionBehaviour>>();
        /// <summary>
        /// Maps a level prefix to the group ID last selected in that level; '=' uses it to return
        /// to that group.
        /// </summary>
        private Dictionary<string, string> _currentLevelID = new Dictionary<string, string>();
        /// <summary>
        /// Maps a level prefix to the ID that '&lt;' restores when the level sits on its 0 entry;
        /// it starts as the level's lowest nonzero ID.
        /// </summary>
        private Dictionary<string, string> _zeroNotesID = new Dictionary<string, string>();
        /// <summary>
        /// Full ID of the group currently applied. Every switch first applies this group's invalid
        /// values and then replaces it.
        /// </summary>
        private string _currentTotalID = string.Empty;
        /// <summary>
        /// Highest and lowest index declared per level. _min only ever receives nonzero indexes,
        /// which keeps the '+' and '-' cycles off the 0 entry.
        /// </summary>
        private Dictionary<string, int> _max = new Dictionary<string, int>();
        private Dictionary<string, int> _min = new Dictionary<string, int>();
        /// <summary>
        /// Maps a group ID to (child position → value) applied when the group becomes current; a
        /// child without an entry is left untouched.
        /// </summary>
        private Dictionary<string, Dictionary<int, object>> _respondActiveState = new Dictionary<string, Dictionary<int, object>>();
        /// <summary>
        /// Same shape as the map above, holding the values applied when the group stops being
        /// current.
        /// </summary>
        private Dictionary<string, Dictionary<int, object>> _respondInvalidState = new Dictionary<string, Dictionary<int, object>>();
        /// <summary>
        /// Common length of all group IDs; it is -1 until the first ID is parsed, and after that
        /// every ID must match it.
        /// </summary>
        private int _length = -1;

        public Blue_Action_COMBINATION()
        {
            // Declares string as the state type; Init and Active only act when StateVar.ExpType is
            // string.
            AddType(typeof(string));
        }

        /// <summary>
        /// Applies the starting state. The value must be a declared group ID; it becomes current
        /// and is recorded for its level. Every other group receives its invalid values and the
        /// chosen group its active values, with is_init set so children get Init(StateVar) instead
        /// of Active.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(string))
            {
                _currentTotalID = (string)StateVar.GetValue();
                _currentLevelID[_currentTotalID.Substring(0, _length - 1)] = _currentTotalID;
                foreach (string key in _respondModule.Keys)
                {
                    if (_currentTotalID != key)
                    {
                        SetActive(_respondModule[key],_respondInvalidState[key],true);
                    }
                }
                SetActive(_respondModule[_currentTotalID], _respondActiveState[_currentTotalID],true);
            }
        }

        /// <summary>
        /// Each parameter has the form id:action~activeValue~invalidValue,action~...; full-width
        /// colons and commas are accepted, and line breaks are removed first. Returns false on the
        /// first malformed entry, whereas a repeated ID is only logged and skipped.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length < 1)
            {
                UnityEngine.Debug.LogError("COMBINATION|响应组合 响应参数个数错误，参数个数应为>=1个，请检查！");
                return false;
            }
            // A new holder object is created per parse, and every child action of every group is
            // added to it as a component.
            _scriptObj = new GameObject("__COMBINATION__");
            for (int i = 0; i < para_array.Length; i++)
            {
                para_array[i]=para_array[i].Replace("\n",string.Empty);
                // Splitting on either colon must give exactly two parts, so an action list may not
                // contain a colon.
                string[] start_array= para_array[i].Split(new char[]{':','：'});
                if (start_array.Length!=2)
                {
                    UnityEngine.Debug.LogError("COMBINATION|响应组合 响应传入参数格式错误:" + para_array[i] + "应为（id：响应ID1~激活状态值~失效状态值，响应ID2~激活状态值~失效状态值，...）的形式！");
                    return false;
                }
                // IDs may contain only letters and digits, which keeps them apart from the command
                // characters = < + - that Active reads.
                for (int j = 0; j < start_array[0].Length; j++)
                {
                    if (!(char.IsLetterOrDigit(start_array[0][j])))
                    {
                        UnityEngine.Debug.LogError("COMBINATION|响应组合 响应传入参数格式错误:" + para_array[i] + "的ID："+start_array[0]+ "，应只包含数字或者字母！");
                        return false;
                    }
                }
                if (!_respondModule.ContainsKey(start_array[0]) || _autoZeroID.Remove(start_array[0]))
                {
                    _respondModule[start_array[0]] = new List<BlueActionBehaviour>();
                    _respondActiveState[start_array[0]] = new Dictionary<int, object>();
                    _respondInvalidState[start_array[0]] = new Dictionary<int, object>();
                    numberID.Add(start_array[0]);
                    // The first ID fixes _length, e.g. after "A1" an ID such as "AB2" is rejected.
                    if (_length==-1)
                    {
                        _length = start_array[0].Length;
                    }
                    else if(_length!=start_array[0].Length)
                    {
                        UnityEngine.Debug.LogError("COMBINATION|响应组合 响应传入参数格式错误:" + start_array[0] + "字符串长度与之前不一致！");
                        return false;
                    }
                    // Example: for ID "Bc" the level is "B" and the index of 'c' is 12.
                    string level_id = start_array[0].Substring(0, _length - 1);
                    int index_num = ConversionCharToIndex(start_array[0][_length-1]);
                    // Every level gets a "0" group with empty state maps even when no such ID is
                    // declared, so a level's 0 entry always exists as a target.
                    if (!_respondModule.ContainsKey(level_id+"0"))
                    {
                        _respondModule.Add(level_id + "0",new List<BlueActionBehaviour>());
                        _respondActiveState.Add(level_id + "0",new Dictionary<int, object>());
                        _respondInvalidState.Add(level_id + "0",new Dictionary<int, object>());
                        numberID.Add(level_id + "0");
                        _autoZeroID.Add(level_id + "0");
                    }
                    if (!(_max.ContainsKey(level_id)))
                    {
                        _max.Add(level_id,index_num);
                    }
                    else if (_max[level_id]<index_num)
                    {
                        _max[level_id] = index_num;
                    }
                    // The first ID seen in a level becomes that level's selection and, if its
                    // index is nonzero, also its _min and '<' target. Later lower IDs replace
                    // them, so with "A2" declared before "A1" the level starts on "A1".
                    if (!(_min.ContainsKey(level_id)))
                    {
                        if (index_num!=0)
                        {
                            _zeroNotesID.Add(level_id, level_id + ConversionIndexToStr(index_num));
                            _min.Add(level_id, index_num);
                        }
                        if (!_currentLevelID.ContainsKey(level_id))
                        {
                            _currentLevelID.Add(level_id,level_id+ConversionIndexToStr(index_num));
                        }
                    }
                    else if (_min[level_id]>index_num)
                    {
                        // A lower explicit 0 ID can become the level's selection, but never its
                        // _min or its '<' target.
                        if (index_num != 0)
                        {
                            _min[level_id] = index_num;
                            _zeroNotesID[level_id] = level_id + ConversionIndexToStr(index_num);
                        }
                        _currentLevelID[level_id] = level_id + ConversionIndexToStr(index_num);
                    }
                }
                else
                {
                    // A duplicate ID skips the whole parameter, including its action list, but
                    // parsing continues.
                    UnityEngine.Debug.LogError("COMBINATION|响应组合 响应传入参数错误："+start_array[0]+"该ID已存在,不允许重复命名！");
                    continue;
                }

                // Empty items, such as one after a trailing comma, are ignored.
                string[] respond= start_array[1].Split(new char[]{',','，'});
                for (int j = 0; j < respond.Length; j++)
                {
                    if (respond[j]==string.Empty)
                    {
                        continue;
                    }
                    string[] action_state = respond[j].Split(new char[]{'~'});
                    if (action_state.Length!=3)
                    {
                        UnityEngine.Debug.LogError("COMBINATION|响应组合 响应传入参数错误：" + respond[j] + "应为：响应ID~激活响应值~失效响应值的形式！");
                        return false;
                    }
                    // The action name is resolved to a component type through the project's action
                    // table, and that component is added to the holder.
                    BlueActionBehaviour temp_action = (BlueActionBehaviour)_scriptObj.AddComponent(ActionTableManager.GetActionType(ProjectName, action_state[0]));
                    // The child's position in the group list is taken before it is added and
                    // becomes the key for its active and invalid values.
                    int temp_int = _respondModule[start_array[0]].Count;
                    _respondModule[start_array[0]].Add(temp_action);
                    // Every group's state maps already exist here, created when its ID was
                    // first recorded.
                    if (!_respondActiveState.ContainsKey(start_array[0]))
                    {
                        _respondActiveState.Add(start_array[0],new Dictionary<int, object>());
                        _respondInvalidState.Add(start_array[0],new Dictionary<int, object>());
                    }
                    // An empty value means this child is not changed on that transition. "true" or
                    // "false" in any case is parsed as bool and anything else as int, e.g. "5"
                    // gives int 5 and "TRUE" gives bool true.
                    if (action_state[1]!=string.Empty)
                    {
                        System.Type ret_type = typeof(int);
                        if (action_state[1].ToLower() == "true" || action_state[1].ToLower() == "false")
                        {
                            ret_type = typeof(bool);
                        }
                        string errow_info = string.Empty;
                        object result = null;
                        if (!BlueDataConvert.ConvertValue(ret_type, action_state[1], out result, ref errow_info))
                        {
                            UnityEngine.Debug.LogError("报错:"+errow_info);
                            return false;
                        }
                        _respondActiveState[start_array[0]].Add(temp_int,result);
                        // Sets the child's state variable to the converted value and type; when
                        // both values are given, StateSetter is called again below with the
                        // invalid value.
                        temp_action.StateSetter(new StateVariable(string.Empty,action_state[0],ret_type,result));
                    }
                    if (action_state[2] != string.Empty)
                    {
                        System.Type ret_type = typeof(int);
                        if (action_state[2].ToLower() == "true" || action_state[2].ToLower() == "false")
                        {
                            ret_type = typeof(bool);
                        }
                        string errow_info = string.Empty;
                        object result = null;
                        if (!BlueDataConvert.ConvertValue(ret_type, action_state[2], out result, ref errow_info))
                        {
                            UnityEngine.Debug.LogError("报错:"+errow_info);
                            return false;
                        }
                        _respondInvalidState[start_array[0]].Add(temp_int,result);
                        temp_action.StateSetter(new StateVariable(string.Empty,action_state[0],ret_type,result));
                    }
                    // The child's own parameters come from column 0 of the action table and go
                    // through SetParserPara and ParaParser, as for a top-level action. A child
                    // that fails makes this whole parse fail.
                    string[] par_array = BlueStringFormat.StrSubsection(ActionTableManager.GetActionPara(ProjectName, action_state[0], 0)).ToArray();
                    temp_action.SetParserPara(par_array);
                    if (!temp_action.ParaParser(par_array))
                    {
                        return false;
                    }
                    // Column 1 holding "false" in any case turns off per-frame updating for the
                    // child; an empty or other value leaves the default.
                    string is_every_frame = ActionTableManager.GetActionPara(ProjectName, action_state[0], 1);
                    if (is_every_frame != string.Empty && is_every_frame.ToLower() == "false")
                    {
                        temp_action.SetEveryFrame(false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the state as an ID of length _length: its prefix is a level key, and its last
        /// character is either a group index or a command. After any branch, the resolved current
        /// ID is passed to SetValue, so the state holds a concrete ID even after a command.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType==typeof(string))
            {
                string temp_vlaue = StateVar.GetValue().ToString();
                // A value of the wrong length is logged and ignored: nothing switches and SetValue
                // is not called.
                if (temp_vlaue.Length!=_length)
                {
                    UnityEngine.Debug.LogError("State>"+temp_vlaue+",的字符串长度和，设置的响应不符，原长"+_length+"现长"+temp_vlaue.Length+"请检查!");
                    return;
                }
                string key = temp_vlaue.Substring(0, _length - 1);
                char lastChar = temp_vlaue[_length - 1];
                // '=' returns to the group last selected in the level, e.g. with _length 2, "B="
                // switches to _currentLevelID["B"]. An unknown level does nothing.
                if (lastChar=='=')
                {
                    if (_currentLevelID.ContainsKey(key))
                    {
                        SetActive(_respondModule[_currentTotalID], _respondInvalidState[_currentTotalID]);
                        _currentTotalID = _currentLevelID[key];
                        SetActive(_respondModule[_currentTotalID], _respondActiveState[_currentTotalID]);
                    }
                }
                else if(lastChar=='<')
                {
                    // '<' acts only when the level's selection ends in 0, and then restores the ID
                    // stored in _zeroNotesID for that level.
                    if (_currentLevelID.ContainsKey(key)&& _currentLevelID[key][_length - 1]=='0')
                    {
                        SetActive(_respondModule[_currentTotalID], _respondInvalidState[_currentTotalID]);
                        _currentLevelID[key] = _zeroNotesID[key];
                        _currentTotalID = _zeroNotesID[key];
                        SetActive(_respondModule[_currentTotalID], _respondActiveState[_currentTotalID]);
                    }
                }
                else if (lastChar=='+')
                {
                    // '+' and '-' step the selection of the level named by the command's prefix,
                    // and the result is stored under that prefix. An unknown level does nothing.
                    if (_currentLevelID.ContainsKey(key))
                    {
                        SetActive(_respondModule[_currentTotalID], _respondInvalidState[_currentTotalID]);
                        _currentTotalID = PlusLoop(_currentLevelID[key]);
                        _currentLevelID[key] = _currentTotalID;
                        SetActive(_respondModule[_currentTotalID], _respondActiveState[_currentTotalID]);
                    }
                }
                else if (lastChar == '-')
                {
                    if (_currentLevelID.ContainsKey(key))
                    {
                        SetActive(_respondModule[_currentTotalID], _respondInvalidState[_currentTotalID]);
                        _currentTotalID = MinusLoop(_currentLevelID[key]);
                        _currentLevelID[key] = _currentTotalID;
                        SetActive(_respondModule[_currentTotalID], _respondActiveState[_currentTotalID]);
                    }
                }
                else if (_respondModule.ContainsKey(temp_vlaue)&&temp_vlaue!=_currentTotalID)
                {
                    // Any other last character is treated as a direct ID. It must be declared and
                    // differ from the current ID; otherwise nothing switches.
                    SetActive(_respondModule[_currentTotalID], _respondInvalidState[_currentTotalID]);
                    _currentLevelID[key] = temp_vlaue;
                    // When moving onto a 0 group, the ID being left is remembered so that '<' can
                    // return to it later.
                    if (lastChar=='0')
                    {
                        _zeroNotesID[key] = _currentTotalID;
                    }
                    _currentTotalID = temp_vlaue;
                    SetActive(_respondModule[_currentTotalID], _respondActiveState[_currentTotalID]);
                }
                SetValue(_currentTotalID);
            }
        }

        public override void OnUpdate()
        {

        }

        /// <summary>
        /// Returns the next declared ID after current_id in its level, wrapping from _max to _min
        /// and skipping undeclared indexes; an ID on index 0 is returned unchanged. Example: with
        /// A1, A3 and A5 declared, "A1" gives "A3" and "A5" gives "A1". The loop always stops
        /// because the index at _min belongs to a declared ID.
        /// </summary>
        private string PlusLoop(string current_id)
        {
            int index_num = ConversionCharToIndex(current_id[_length - 1]);
            string out_str = string.Empty;
            if (index_num==0)
            {
                return current_id;
            }
            current_id = current_id.Substring(0, _length - 1);
            while (true)
            {
                index_num++;
                if (index_num>_max[current_id])
                {
                    index_num = _min[current_id];
                }
                out_str = ConversionIndexToStr(index_num);
                if (_respondModule.ContainsKey(current_id+out_str))
                {
                    break;
                }
            }
            return current_id + out_str;
        }

        /// <summary>
        /// Mirror of PlusLoop that steps downward and wraps from below _min to _max, e.g. with A1,
        /// A3 and A5 declared, "A1" gives "A5".
        /// </summary>
        private string MinusLoop(string current_id)
        {
            int index_num = ConversionCharToIndex(current_id[_length - 1]);
            string out_str = string.Empty;
            if (index_num == 0)
            {
                return current_id;
            }
            current_id = current_id.Substring(0, _length - 1);
            while (true)
            {
                index_num--;
                if (index_num< _min[current_id])
                {
                    index_num = _max[current_id];
                }
                out_str = ConversionIndexToStr(index_num);
                if (_respondModule.ContainsKey(current_id + out_str))
                {
                    break;
                }
            }
            return current_id + out_str;
        }

        /// <summary>
        /// Maps an ID character to an index using ASCII codes: '0'-'9' to 0-9, 'a'-'z' to 10-35 and
        /// 'A'-'Z' to 36-61. For example, 'c' is 99-97+10 = 12 and 'B' is 66-65+36 = 37. Any other
        /// character goes through the digit branch.
        /// </summary>
        private int ConversionCharToIndex(char char_index)
        {
            int out_num = char_index;
            if (96<out_num&&out_num<123)     //a-z
            {
                return out_num - 97 + 10;
            }
            else if (out_num > 64 && out_num < 91)    //A-Z
            {
                return out_num - 65 + 36;
            }
            else     //0-9
            {
                return out_num-48;
            }
        }

        /// <summary>
        /// Inverse of ConversionCharToIndex for 0-61, e.g. 12 gives "c" and 37 gives "B"; larger
        /// indexes log an error and return the text "null".
        /// </summary>
        private string ConversionIndexToStr(int index)
        {
            if (index<10)
            {
                return index.ToString();
            }
            else if(index < 36)
            {
                return ((char)(index + 97 - 10)).ToString();
            }
            else if (index<62)
            {
                return ((char)(index + 65 - 36)).ToString();
            }
            UnityEngine.Debug.LogError("输入下标超出范围，请与程序猿联系！");
            return "null";
        }

        /// <summary>
        /// Writes each listed value to the child at that position, then calls Active, or Init with
        /// this action's StateVar when is_init is set. An empty map does nothing, and children
        /// without an entry keep their current value.
        /// </summary>
        private void SetActive(List<BlueActionBehaviour> panel_objs, Dictionary<int, object> objs,bool is_init=false)
        {
            if (objs.Count==0)
            {
                return;
            }
            for (int i = 0; i < panel_objs.Count; i++)
            {
                if (objs.ContainsKey(i))
                {
                    panel_objs[i].SetValue(objs[i]);
                    if (!is_init)
                    {
                        panel_objs[i].Active();
                    }
                    else
                    {
                        panel_objs[i].Init(StateVar);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the holder, and the child components on it, together with this action; the null
        /// check covers an action whose ParaParser never ran.
        /// </summary>
        void OnDestroy()
        {
            if (_scriptObj != null)
            {
                GameObject.Destroy(_scriptObj);
            }
        }
    }
}
