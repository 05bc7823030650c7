/*
 * Groups UI elements into panels keyed by fixed-length letter-or-digit IDs, and switches which
 * panel is active according to a string state. The last character of an ID is its slot within a
 * level, and the characters before it form the level key. Each level gets an extra empty slot-0
 * panel. ParaParser builds the panel lists and the per-level bookkeeping, Init shows the starting
 * panel, and Active decodes commands. A command is a full ID, '@' plus an ID, or a level key
 * followed by '=', '<', '+', '-' and an optional step. Lone '(' and ')' move back and forward
 * through a browser-style history list.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Collections.Generic;
namespace Blueprint.extension.Action
{
    public class Blue_Action_UGUI_COMBINATION : BlueActionBehaviour
    {
        //记录踪迹点
        private int _navigationPoint = 0;

        //第一个string为key，第二个list为每个面板的集合
        private Dictionary<string, List<UnityEngine.GameObject>> _panelModule = new Dictionary<string, List<UnityEngine.GameObject>>();

        //记录每一级的当前显示的面板
        private Dictionary<string, string> _currentLevelID = new Dictionary<string, string>();

        //记录每一级别的去除最高级别的组的组号
        private Dictionary<string, string> _zeroNotesID = new Dictionary<string, string>();

        //记录当前的显示的面板ID
        private string _currentTotalID = string.Empty;

        //记录ID位数，必须一致
        private int _length = -1;

        //每一层最大值
        private Dictionary<string, int> _max = new Dictionary<string, int>();

        //每一层最小值
        private Dictionary<string, int> _min = new Dictionary<string, int>();

        //记录面板浏览信息
        private List<string> _navigationInf = new List<string>();

        /// <summary>
        /// Holds the normalised command after DealInputRequirements; for example, "12+3" becomes
        /// "12+".
        /// </summary>
        private string _switch = string.Empty;

        /// <summary>
        /// Only a string state is accepted, and Init and Active act only when the state holds a
        /// string.
        /// </summary>
        public Blue_Action_UGUI_COMBINATION()
        {
            AddType(typeof(string));
        }
        /// <summary>
        /// Needs ParaParser to have set _length first. The state string must be an existing panel
        /// ID, and all other panels are hidden.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(string))
            {
                _currentTotalID = (string)StateVar.GetValue();

                // Marks the starting ID as the current panel of its level; for "123", the level
                // key is "12".
                _currentLevelID[_currentTotalID.Substring(0, _length - 1)] = _currentTotalID;
                foreach (string tem_key in _panelModule.Keys)
                {
                    if (_currentTotalID != tem_key)
                    {
                        SetActive(_panelModule[tem_key], false);
                    }
                }
                SetActive(_panelModule[_currentTotalID], true);
            }
        }

        /// <summary>
        /// para_array ==  1+(n+1)个参数(1个canvas参数，每组一个key，其下为所需对象)
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // The first parameter lists canvases separated by ASCII or full-width commas. Each
            // further parameter is "id:element,element,...", with an ASCII or full-width colon.
            if (para_array.Length < 2)
            {
                UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 响应参数个数错误，参数个数至少>=2个，第一个参数为UGUI元素所在的Canvas名，后面为key值及具体的UGUI元素名！");
                return false;
            }
            string[] canvas_list = para_array[0].Split(',','，');
            for(int i = 0; i < canvas_list.Length; i++)
            {
                // Every canvas must register through CreateUGUI before any element lookup uses it.
                if(!Blue_UGUI_Manager.CreateUGUI(canvas_list[i]))
                {
                    UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 响应中，" + canvas_list[i] + "，该Canvas物体在场景中无法找到，请查看填写是否正确！");
                    return false;
                }
            }
            

            for (int i = 1; i < para_array.Length; i++)
            {
                // Newlines are stripped so that multi-line parameter text still splits cleanly.
                para_array[i] = para_array[i].Replace("\n", string.Empty);
                //当以：或者，切割后如果不是实际的形式，返回错误
                string[] temp_array = para_array[i].Split(':', '：');
                if (temp_array.Length != 2)
                {
                    UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 响应传入参数格式错误:" + para_array[i] + "应为（id：UI元素1，UI元素2，...）的形式！");
                    return false;
                }

                // char.IsLetterOrDigit also accepts non-ASCII letters and digits, although the
                // index conversion below maps only 0-9, a-z and A-Z.
                for(int j = 0; j < temp_array[0].Length; j++)
                {
                    if(!char.IsLetterOrDigit(temp_array[0][j]))
                    {
                        UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 响应传入参数格式错误:" + para_array[i] + "的ID：" + temp_array[0] + ",应只包含数字或者字母！");
                        return false;
                    }
                }

                // A repeated ID is logged and skipped by the else branch below, and parsing
                // continues.
                if (!_panelModule.ContainsKey(temp_array[0]) || (temp_array[0].EndsWith("0") && _panelModule[temp_array[0]].Count == 0))
                {
                    _panelModule[temp_array[0]] = new List<UnityEngine.GameObject>();
                    //字符长度不相等返回错误
                    if (_length == -1)
                    {
                        // The first ID fixes _length, and every later ID must match it.
                        _length = temp_array[0].Length;
                    }
                    else if (_length != temp_array[0].Length)
                    {
                        UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 响应传入参数格式错误:" + temp_array[0] + "字符串长度与之前不一致！");
                        return false;
                    }

                    //对ID信息进行记录，为实施LOOP做准备
                    string tem_current_level_key = temp_array[0].Substring(0, _length - 1);
                    int tem_current_level_value = ConversionCharToIndex(temp_array[0][_length - 1]);
                    if(!_panelModule.ContainsKey(tem_current_level_key + "0"))
                    {
                        // The slot-0 panel of a level starts with no elements, so showing it hides
                        // the level's other panels without showing anything.
                        _panelModule.Add(tem_current_level_key + "0", new List<UnityEngine.GameObject>());
                    }

                    if (!_max.ContainsKey(tem_current_level_key))
                    {
                        _max.Add(tem_current_level_key, tem_current_level_value);
                    }
                    else if (_max[tem_current_level_key] < tem_current_level_value)
                    {
                        _max[tem_current_level_key] = tem_current_level_value;
                    }

                    if (!_min.ContainsKey(tem_current_level_key))
                    {
                        // Slot 0 is never stored as a minimum, so the cycling bounds cover only
                        // the real slots 1 and up.
                        if (tem_current_level_value != 0)
                        {
                            _zeroNotesID.Add(tem_current_level_key, (tem_current_level_key + ConversionIndexToStr(tem_current_level_value)));
                            _min.Add(tem_current_level_key, tem_current_level_value);
                        }
                            
                        // The first ID seen for a level becomes its current panel unless a lower
                        // slot replaces it below.
                        if (!_currentLevelID.ContainsKey(tem_current_level_key))
                        {
                            _currentLevelID.Add(tem_current_level_key, (tem_current_level_key + ConversionIndexToStr(tem_current_level_value)));
                        }
                            
                    }
                    else if (_min[tem_current_level_key] > tem_current_level_value)
                    {
                        if (tem_current_level_value != 0)
                        {
                            _min[tem_current_level_key] = tem_current_level_value;
                            _zeroNotesID[tem_current_level_key] = tem_current_level_key + ConversionIndexToStr(tem_current_level_value);
                        }
                        _currentLevelID[tem_current_level_key] = tem_current_level_key + ConversionIndexToStr(tem_current_level_value);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 响应传入参数错误：" + temp_array[0] + "该ID已存在,不允许重复命名！");
                    continue;
                }


                //取出具体UGUI元素并存起来
                string[] ugui_name = temp_array[1].Split(',', '，');
                // Empty names, such as those after a trailing comma, are skipped.
                for (int j = 0; j < ugui_name.Length; j++)
                {
                    if (ugui_name[j] == string.Empty)
                    {
                        continue;
                    }
                    UnityEngine.GameObject uguiObject = null;
                    //注意，这里有一点需要事先交代一下：当只提供一个当前要取的物体物体的名称的时候，可能会搜索到同名同层级的
                    //搜索这个物体的第一个参数就是canvas，当了解清楚BlueWidget自带行为库的猫腻之后，可能会明白为什么我定下这种粗劣的关于物体查询的action
                    bool isSingleName = ugui_name[j].Split('.').Length == 1;
                    // A name without '.' is looked up by its single name; otherwise it is treated
                    // as a dotted path. Canvases are tried in listed order, and the first match is
                    // kept.
                    for (int m = 0; m < canvas_list.Length; m++)
                    {
                        if (isSingleName)
                        {
                            uguiObject = Blue_UGUI_Manager.GetUGUIGameObejctSingleName(canvas_list[m], ugui_name[j]);
                        }
                        else
                        {
                            uguiObject = Blue_UGUI_Manager.GetUGUIGameObejctFullname(canvas_list[m], ugui_name[j]);
                        }
                        if (uguiObject != null)
                        {
                            _panelModule[temp_array[0]].Add(uguiObject);
                            break;
                        }
                    }
                    // One element that cannot be found on any canvas fails the whole parse.
                    if (uguiObject == null)
                    {
                        UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 响应传入参数格式错误:" + ugui_name[j] + "物体在场景中无法找到，请查看填写是否正确！");
                        return false;
                    }
                }
            }
            return true;          
        }
        /// <summary>
        /// Reads the string state, executes one command, and finally reports the resulting panel ID
        /// through SetValue.
        /// </summary>
        public override void Active()
        {
            if(StateVar.ExpType == typeof(string))
            {
                _switch = StateVar.GetValue().ToString();
                int temp_num = 1;
                bool special_flag = false;
                // A malformed command is logged and returns before SetValue, so the shown panel
                // stays as it was.
                if (!DealInputRequirements(ref _switch, out temp_num, out special_flag))
                {
                    UnityEngine.Debug.LogError("UGUI_COMBINATION|UGUI组合 状态表里 使响应值变成" + _switch + "发生错误，长度不符合要求或者循环增量不符合要求！");
                    return;
                }
                // The level key and command character come from the normalised command. For "12+"
                // they are "12" and '+'.
                string common_id = _switch.Substring(0, _length - 1);
                char temp_c = _switch[_length - 1];
                if(temp_c == '=')
                {
                    // '=' shows the panel last recorded as current for that level and does not add
                    // a history entry.
                    if(_currentLevelID.ContainsKey(common_id))
                    {
                        SetActive(_panelModule[_currentTotalID], false);
                        _currentTotalID = _currentLevelID[common_id];
                        SetActive(_panelModule[_currentTotalID], true);
                    }
                }
                else if(temp_c == '<')
                {
                    // '<' acts only when the level is on its slot-0 panel. It returns to the slot
                    // stored in _zeroNotesID, the one shown before slot 0 was entered, or the
                    // lowest slot by default.
                    if(_currentLevelID.ContainsKey(common_id) && _currentLevelID[common_id][_length - 1] == '0')
                    {
                        SetActive(_panelModule[_currentTotalID], false);
                        _currentLevelID[common_id] = _zeroNotesID[common_id];
                        _currentTotalID = _zeroNotesID[common_id];
                        RecordNavigationInf(_currentTotalID);
                        SetActive(_panelModule[_currentTotalID], true);
                    }
                }   
                else if(temp_c == '+')
                {
                    // '+' and '-' cycle the current panel within its own level and record the
                    // result in history. A current panel in slot 0 stays where it is.
                    SetActive(_panelModule[_currentTotalID], false);
                    _currentTotalID = PlusLoop(_currentTotalID,temp_num);
                    RecordNavigationInf(_currentTotalID);
                    _currentLevelID[_currentTotalID.Substring(0, _length - 1)] = _currentTotalID;
                    SetActive(_panelModule[_currentTotalID], true);
                }
                else if(temp_c == '-')
                {
                    SetActive(_panelModule[_currentTotalID], false);
                    _currentTotalID = MinusLoop(_currentTotalID,temp_num);
                    RecordNavigationInf(_currentTotalID);
                    _currentLevelID[_currentTotalID.Substring(0, _length - 1)] = _currentTotalID;
                    SetActive(_panelModule[_currentTotalID], true);
                }
                else if(temp_c == ')')
                {
                    // ')' moves one step forward in the history only when a later entry exists. It
                    // also updates the level's current panel.
                    if(_navigationPoint < _navigationInf.Count - 1)
                    {
                        SetActive(_panelModule[_currentTotalID], false);
                        string tem_history_id = _currentTotalID;
                        _navigationPoint++;
                        _currentTotalID = _navigationInf[_navigationPoint];
                        _currentLevelID[_currentTotalID.Substring(0, _length - 1)] = _currentTotalID;
                        // When the step lands on a slot-0 panel coming from a sibling in the same
                        // level, that sibling is remembered so that '<' can return to it.
                        if(_currentTotalID[_length-1] == '0' && tem_history_id.StartsWith(_currentTotalID.Substring(0,_length - 1)))
                        {
                            _zeroNotesID[_currentTotalID.Substring(0, _length - 1)] = tem_history_id;
                        }
                        SetActive(_panelModule[_currentTotalID], true);
                    }
                }
                else if(temp_c == '(')
                {
                    // '(' moves one step back while the pointer is above the first entry, with the
                    // same bookkeeping as ')'.
                    if(_navigationPoint != 0)
                    {
                        SetActive(_panelModule[_currentTotalID], false);
                        string tem_history_id = _currentTotalID;
                        _navigationPoint--;
                        _currentTotalID = _navigationInf[_navigationPoint];
                        _currentLevelID[_currentTotalID.Substring(0, _length - 1)] = _currentTotalID;
                        if (_currentTotalID[_length - 1] == '0' && tem_history_id.StartsWith(_currentTotalID.Substring(0, _length - 1)))
                        {
                            _zeroNotesID[_currentTotalID.Substring(0, _length - 1)] = tem_history_id;
                        }
                        SetActive(_panelModule[_currentTotalID], true);
                    }
                }
                else if(PanelContainsKey(_switch) && _switch != _currentTotalID)
                {
                    // A plain ID that exists and differs from the shown panel switches to it.
                    string tem_common_id = _switch.Substring(0, _length - 1);

                    //通过继承获取到的被标记为@的是特殊化的面板选择逻辑
                    //该标记无法描述所有的面板切换的逻辑
                    //具有特别意义的切换逻辑面板记录下来，后半段会产生影响
                    //特殊化的面板逻辑不产生踪迹记录，踪迹记录只为一般的面板切换做记录
                    if (special_flag)
                    {
                        // An '@' command only records the ID as its level's current panel, for a
                        // later '=', and neither changes what is shown nor records history.
                        _currentLevelID[tem_common_id] = _switch;
                    }
                    else
                    {
                        SetActive(_panelModule[_currentTotalID], false);
                        _currentLevelID[tem_common_id] = _switch;
                        // The target, not the panel being left, is the one appended to the
                        // history.
                        RecordNavigationInf(_switch);
                        // Entering slot 0 from a sibling remembers that sibling for '<', for
                        // example "12" then "10" stores "12".
                        if(_switch[_length - 1] == '0' && _currentTotalID.StartsWith(tem_common_id))
                        {
                            _zeroNotesID[tem_common_id] = _currentTotalID;
                        }
                        _currentTotalID = _switch;
                        SetActive(_panelModule[_currentTotalID], true);
                    }    
                }
                // Runs after every well-formed command, even one that changed nothing.
                SetValue(_currentTotalID);
            }
        }

        /// <summary>
        /// Toggles every element of the panel; an empty slot-0 panel does nothing.
        /// </summary>
        private void SetActive(List<UnityEngine.GameObject> panel_objs, bool is_show)
        {
            for (int i = 0; i < panel_objs.Count; i++)
            {
                panel_objs[i].SetActive(is_show);
            }
        }

        /// <summary>
        /// Example with slots 1 to 3 and a step of 1: "13" wraps to "11". With a step of 2, "13"
        /// goes to 5, and 1+(5-1)%3 gives "12".
        /// </summary>
        private string PlusLoop(string current_id, int plus_number = 1)
        {
            int temp_num = ConversionCharToIndex(current_id[_length - 1]);
            string temp_total_id = string.Empty;
            if (temp_num == 0)
            {
                return current_id;
            }
            current_id = current_id.Substring(0, _length - 1);
            while (true)
            {
                temp_num += plus_number;
                if (temp_num > _max[current_id])
                {
                    // The overshoot past _max is carried onto _min, so the cycle skips slot 0.
                    temp_num = _min[current_id] + (temp_num - _min[current_id]) % (_max[current_id] - _min[current_id] + 1);
                }
                temp_total_id = ConversionIndexToStr(temp_num);
                // Slot numbers without a panel, such as gaps between 1 and _max, are stepped over
                // by repeating the step.
                if (PanelContainsKey(current_id + temp_total_id))
                {
                    break;
                }
            }        
            return (current_id + temp_total_id);
        }

        /// <summary>
        /// Mirror of PlusLoop. With slots 1 to 3 and a step of 1, "11" gives 0, and 3-(1-0-1)%3 gives
        /// "13".
        /// </summary>
        private string MinusLoop(string current_id, int minus_number = 1)
        {
            int temp_num = ConversionCharToIndex(current_id[_length - 1]);
            string temp_total_id = string.Empty;
            if (temp_num == 0)
            {
                return current_id;
            }
            current_id = current_id.Substring(0, _length - 1);
            while (true)
            {
                temp_num -= minus_number;
                if (temp_num < _min[current_id])
                {
                    temp_num = _max[current_id] - (_min[current_id] - temp_num - 1) % (_max[current_id] - _min[current_id] + 1);
                }
                temp_total_id = ConversionIndexToStr(temp_num);
                if (PanelContainsKey(current_id + temp_total_id))
                {
                    break;
                }
            }           
            return (current_id + temp_total_id);
        }

        /// <summary>
        /// Uses ASCII codes: '0'-'9' give 0-9, 'a'-'z' give 10-35 ('a' is 97-87=10), and 'A'-'Z'
        /// give 36-61 ('A' is 65-29=36).
        /// </summary>
        private int ConversionCharToIndex(char char_index)
        {
            int temp_index = (int)char_index;
            if (96 < temp_index && temp_index < 123)
            {
                return (temp_index - 87);
            }
            else if (64 < temp_index && temp_index < 91)
            {
                return (temp_index - 29);
            }
            else
            {
                return (temp_index - 48);
            }
        }

        /// <summary>
        /// Inverse of ConversionCharToIndex. For example, 10 gives "a" and 36 gives "A". An index
        /// of 62 or more logs an error and returns the text "null".
        /// </summary>
        private string ConversionIndexToStr(int index)
        {
            if (index < 10)
            {
                return index.ToString();
            }
            else if (index < 36)
            {
                return ((char)(index + 87)).ToString();
            }
            else if (index < 62)
            {
                return ((char)(index + 29)).ToString();
            }
            else
            {
                UnityEngine.Debug.LogError("输入下标超出范围，请与程序猿联系！");
                return "null";
            }
        }


        /// <summary>
        /// 不满足长度的ID变成满足条件的ID，所有在运行的逻辑类型都在这儿经行另行处理
        /// 计算数字ID，所有内部ID不应该具有某一级超过61的存在
        /// 规定使用数字计算的字符串必须在上一级最后位也是一个数字，方便理解
        /// ),(为了方面前进后退逻辑的引入
        /// </summary>
        /// <param name="state_input"></param>
        private bool DealInputRequirements(ref string state_input, out int number, out bool is_special)
        {
            // Defaults: a step of 1 and not special. State ")" with _length 3 becomes "00)".
            // "@123" becomes "123", marked special. "12+3" becomes "12+" with a step of 3. Any
            // other length fails.
            number = 1;
            is_special = false;
            if (state_input == ")" || state_input == "(")
            {
                for (int i = 0; i < _length - 1;i++)
                {
                    state_input = "0" + state_input;
                }
                return true;
            }
            // Only longer inputs can carry an '@' prefix or a step count; a stripped '@' input
            // still has to match _length below.
            if (state_input.Length > _length)
            {
                //@表明面板逻辑是特殊的
                if (state_input.StartsWith("@"))
                {
                    is_special = true;
                    state_input = state_input.Substring(1);
                }
                else
                {
                    if (state_input[_length - 1] == '+' || state_input[_length - 1] == '-')
                    {
                        // The step is everything after the '+' or '-', and it must be all digits.
                        string tem_num = state_input.Substring(_length);
                        if (!IsNumber(tem_num))
                        {
                            return false;
                        }
                        number = int.Parse(tem_num);
                        state_input = state_input.Substring(0, _length);
                        return true;
                    }
                    return false;
                }
            }
            if (state_input.Length == _length) 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works like browser history. With [A,B,C] and the pointer at A, recording D drops B and
        /// C, which leaves [A,D] with the pointer on D.
        /// </summary>
        private void RecordNavigationInf(string current_id)
        {
            if(_navigationPoint < _navigationInf.Count - 1)
            {
                int remove_count = _navigationInf.Count - _navigationPoint - 1;
                for(int i = 0; i < remove_count; i++)
                {
                    _navigationInf.RemoveAt(_navigationPoint + 1);
                }
            }
            _navigationInf.Add(current_id);
            _navigationPoint = _navigationInf.Count - 1;
        }

        /// <summary>
        /// Accepts only ASCII 0-9, and returns true for an empty string.
        /// </summary>
        private bool IsNumber(string str)
        {
            for(int i = 0; i<str.Length; i++)
            {
                if(!(('0' <= str[i]) && (str[i] <= '9')))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Also true for the automatically added slot-0 IDs, because they are real keys.
        /// </summary>
        private bool PanelContainsKey(string current_id)
        {
            return _panelModule.ContainsKey(current_id);
        }
    }
}
