/*
 * Drives the UGUI case editor. Events from the canvas arrive at ButtonEvent, ToggleEvent and
 * InputFieldEvent, which either switch panels through Blue_TEE_UI or pass an action name and a
 * reused TEEDataCenterEventArgs to the editor manager; in the other direction, TEEStateSet updates
 * the state labels when the manager reports a change. Cases are folders under _fileDir holding
 * BlueID.xls and Blue1.xls, listed in an index text file that CaseListInit reads when Open sees a
 * new task and that CreateNewCase rewrites. Each listed case gets a button built from a template
 * button. A click stores that button's index and goes through ButtonEvent to CaseChoose, which
 * sets the current case and reloads tables only when the case has changed.
 */
using System.Collections.Generic;
using System;
using Blueprint.TEE;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_EditorGUI
    {
        private bool _switch = false;
        public bool Switch
        {
            get
            {
                return _switch;
            }
        }
        /// <summary>
        /// Template button in the case list; it serves as the first case button and is cloned for
        /// the rest.
        /// </summary>
        private Transform _dynamicBtn = null;
        /// <summary>
        /// Case buttons in list order; their count drives the position, name and index key of each
        /// new button.
        /// </summary>
        private List<Transform> _caseBtnList = new List<Transform>();
        private Transform _content = null;
        /// <summary>
        /// Index key of the last clicked case button, read by CaseChoose.
        /// </summary>
        private string _tempCaseIndex = "";


        /// <summary>
        /// Maps a button's 1-based position, as a string, to its case name.
        /// </summary>
        Dictionary<string, string> _caseListMenuDic = new Dictionary<string, string>();

        private string _taskName = "";
        private string _caseName = "";
        /// <summary>
        /// The initial "unknown" differs from any real case name other than "unknown", so the first
        /// case chosen or created always triggers a reload.
        /// </summary>
        private string _formerCaseName = "unknown";//作用是当前案例名与原来记录的案例名不一样，则需要重载所有表
        private string _fileDir = "";
        private string _caseIndexFile = "案例索引.txt";//案例索引入口文件
        private List<string> _caseNameList = new List<string>();//案例名列表，用于建立案例菜单按钮
        private string _canvasID = "__BlueCanvas";
        /// <summary>
        /// Last value of each toggle by action id; only "是否覆盖" has an effect beyond being stored.
        /// </summary>
        private Dictionary<string, bool> _toggleDic = new Dictionary<string, bool>();
        /// <summary>
        /// Last text of each input field by action id; CreateNewCase and the "运行" action read it by
        /// key.
        /// </summary>
        private Dictionary<string, string> _inputFieldDic = new Dictionary<string, string>();
        private Blueprint_TEE_EditorManager _editorManager;
        /// <summary>
        /// One args object is reused for every forwarded action; each use clears it first so that
        /// fields from an earlier action do not carry over.
        /// </summary>
        private TEEDataCenterEventArgs _args = new TEEDataCenterEventArgs(); 
        /// <summary>
        /// Registers the three handlers with the canvas, then finds the template button and its
        /// content container by full path; if either is missing it only logs, and CaseListMenu then
        /// makes no buttons.
        /// </summary>
        public Blueprint_TEE_EditorGUI(Blueprint_TEE_EditorManager script)
        {
            _editorManager = script;
            Blue_TEE_UI.MainUGUIInit(ButtonEvent, ToggleEvent,InputFieldEvent);

            GameObject case_btn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Auto.CaseChoosePanel.ScrollRect.Content.Button1");
            if(case_btn == null)
            {
                Debug.LogError("当前案例列表范例按钮为空，具体位置为：__BlueCanvas.TEEEditor.Auto.CaseChoosePanel.ScrollRect.Content.Button1，请检查！");
            }
            else
            {
                _dynamicBtn = case_btn.transform;
            }
            GameObject case_content = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Auto.CaseChoosePanel.ScrollRect.Content");
            if(case_content == null)
            {
                Debug.LogError("当前案例列表滚动区域为空，具体位置为：__BlueCanvas.TEEEditor.Auto.CaseChoosePanel.ScrollRect.Content，请检查！");
            }
            else
            {
                _content = case_content.transform;
            }


            // These defaults keep the key lookups from missing: table "1" and row "2" let "运行"
            // parse before the user edits them.
            _inputFieldDic.Add("新案例名", "");
            _inputFieldDic.Add("表序号输入", "1");
            _inputFieldDic.Add("行序号输入","2");

        }
         
        /// <summary>
        /// Leaves _editorManager null, so Open and every forwarded action need the other
        /// constructor.
        /// </summary>
        public Blueprint_TEE_EditorGUI()
        {

        }
        /// <summary>
        /// Always shows the main menu and stores the directory, but calls TaskInit and rebuilds the
        /// case list only when the task name changes. _taskName starts empty, so the first call
        /// with a non-empty name initializes, while reopening the same task keeps the existing
        /// list.
        /// </summary>
        public void Open(string task_name,string file_dir)
        {
            _fileDir = file_dir;
            Blue_TEE_UI.SwitchMainUGUI("主菜单", "主菜单");
            if(_taskName != task_name)
            {
                _editorManager.TaskInit();
                _taskName = task_name;
                CaseListInit(_fileDir);
            }
        }

        /// <summary>
        /// Switches the main menu group to "-1" and clears the flag that Switch exposes.
        /// </summary>
        public void Close()
        {
            Blue_TEE_UI.SwitchMainUGUI("主菜单", "-1");
            _switch = false;
        }


        /// <summary>
        /// Dispatches by action type: JustSwitch only changes panels, JustAction forwards recording
        /// and playback commands, ActionSwitch forwards any id and then switches, and LogicSwitch
        /// switches only when its check succeeds.
        /// </summary>
        public void ButtonEvent(string action_id, string group_id, string element_key, ActionType action_type)
        {
            if (action_type == ActionType.JustSwitch)
            {
                Blue_TEE_UI.SwitchMainUGUI(group_id, element_key);
                return;
            }
            if(action_type == ActionType.JustAction)
            {
                // These seven commands carry only the current case name; JustAction ids other than
                // these and "运行" fall through and do nothing.
                if(action_id == "设定初始状态" || action_id == "启动自动记录" || action_id == "暂停自动记录"
                    || action_id == "停止自动记录" || action_id == "播放" || action_id == "暂停" || action_id == "停止")
                {
                    _args.Clear();
                    _args.CaseName = _caseName;
                    _args.Type = TEEDataCenterEventArgs.ActionType.Auto;
                    _editorManager.TEEEvent(action_id, _args);
                    Blue_TEE_UI.SwitchMainUGUI(group_id, element_key);
                    return;
                }
                if(action_id == "运行")
                {
                    _args.Clear();
                    _args.CaseName = _caseName;
                    // Both fields must hold integers, otherwise a warning pops up and nothing runs;
                    // a run switches no panel.
                    int table_index, row_index;
                    if (!int.TryParse(_inputFieldDic["表序号输入"], out table_index)
                        || !int.TryParse(_inputFieldDic["行序号输入"], out row_index))
                    {
                        PopupWarnningWindow("表序号或行序号不是有效的整数！");
                        return;
                    }
                    _args.TableIndex = table_index;
                    _args.RowIndex = row_index;
                    _args.Type = TEEDataCenterEventArgs.ActionType.Auto;
                    _editorManager.TEEEvent(action_id, _args);
                    return;
                }
            }
            else if(action_type ==ActionType.ActionSwitch)
            {
                _args.Clear();
                _args.CaseName = _caseName;
                _args.Type = TEEDataCenterEventArgs.ActionType.Auto;
                _editorManager.TEEEvent(action_id, _args);
                Blue_TEE_UI.SwitchMainUGUI(group_id, element_key);
                return;
            }
            else if(action_type == ActionType.LogicSwitch)
            {
                // Reached from a case button click after SetCurrentCaseName has stored that
                // button's index; if choosing or creating fails, the current panel stays.
                if(action_id == "进入案例")
                {
                    if(CaseChoose(_tempCaseIndex))
                    {
                        Blue_TEE_UI.SwitchMainUGUI(group_id, element_key);
                        return;
                    }
                }
                else if(action_id == "创建新案例确认")
                {
                    if(CreateNewCase(_inputFieldDic["新案例名"]))
                    {
                        Blue_TEE_UI.SwitchMainUGUI(group_id, element_key);
                        return;
                    }
                }
                else if(action_id == "启动自动记录")
                {
                    _args.Clear();
                    _args.CaseName = _caseName;
                    _args.Type = TEEDataCenterEventArgs.ActionType.Auto;
                    Blue_TEE_UI.SwitchMainUGUI(group_id, element_key);
                    _editorManager.TEEEvent(action_id, _args);
                    return;
                }
            }
        }

        /// <summary>
        /// TEE互动数据中心数据改变后通知编辑器UI改动
        /// </summary>
        public void TEEStateSet(string state_id)
        {
            // Maps state ids to label text, with "播放" and "运行" both shown as playing; ids not
            // listed leave the UI unchanged.
            if (state_id == "播放" || state_id == "运行")
            {
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayState.State", "播放中");
            }
            else if (state_id == "暂停")
            {
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayState.State", "暂停中");
            }
            else if (state_id == "停止")
            {
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayState.State", "停止中");
                // Stopping also switches the play control group to its "暂停" element; the record
                // branch below does the same for its own group.
                Blue_TEE_UI.SwitchMainUGUI("播放按钮控制", "暂停");
            }
            else if (state_id == "启动自动记录"||state_id == "恢复自动记录")
            {
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecord.RecordState.State","记录中");//记录
            }
            else if(state_id == "暂停自动记录")
            {
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecord.RecordState.State","暂停中");//暂停
            }
            else if(state_id == "停止自动记录")
            {
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecord.RecordState.State", "停止中");//停止
                Blue_TEE_UI.SwitchMainUGUI("记录按钮控制", "暂停");

            }
        }

        public void ToggleEvent(string action_id, bool new_value)
        {
            // Upserts the latest value, so repeated events for one toggle keep a single entry.
            if (_toggleDic.ContainsKey(action_id))
            {
                _toggleDic[action_id] = new_value;
            }
            else
            {
                _toggleDic.Add(action_id, new_value);
            }

            if (action_id == "是否覆盖")
            {
                // This toggle also sets the global overwrite flag held in Blueprint_TEE_Global.
                Blueprint_TEE_Global.AllowOverwrite = new_value;
            }
        }
        public void InputFieldEvent(string action_id, string new_value)
        {
            // Ids that were not seeded in the constructor are added, so every field's latest text
            // is kept.
            if (_inputFieldDic.ContainsKey(action_id))
            {
                _inputFieldDic[action_id] = new_value;

            }
            else
            {
                _inputFieldDic.Add(action_id, new_value);
            }
        }



        #region----案例列表创建与维护----

        /// <summary>
        /// 案例列表初始化
        /// </summary>
        /// <param name="file_dir">当前案例列表教练考目录</param>
        private void CaseListInit(string file_dir)
        {
            // A missing directory shows a popup and returns before the name list is cleared, so
            // names loaded earlier stay listed.
            if (!Directory.Exists(file_dir))
            {
                PopupWarnningWindow("教练考目录：" + file_dir + "，该目录不存在！");
                return;
            }
            _caseNameList.Clear();
            foreach (Transform btn in _caseBtnList)
            {
                btn.GetComponent<Button>().onClick.RemoveAllListeners();
                if (btn != _dynamicBtn)
                {
                    UnityEngine.Object.Destroy(btn.gameObject);
                }
            }
            if (_dynamicBtn != null)
            {
                _dynamicBtn.gameObject.SetActive(false);
            }
            _caseBtnList.Clear();
            _caseListMenuDic.Clear();
            string 文件全名 = file_dir + "/" + _caseIndexFile;
            if (File.Exists(文件全名))
            {
                FileStream stream = new FileStream(文件全名, FileMode.Open, FileAccess.Read);
                StreamReader reader = new StreamReader(stream);

                string line = reader.ReadLine();
                while (line != null)
                {
                    line = line.Trim();
                    // A line becomes a case only if it is non-empty after trimming, not already
                    // listed, and its folder holds BlueID.xls; for example, lines "A", " A " and
                    // "B" with no B/BlueID.xls yield only A and one button.
                    if (line != ""
                            && !_caseNameList.Contains(line)
                                && File.Exists(file_dir + "/" + line + "/BlueID.xls"))
                    {
                        _caseNameList.Add(line);
                        CaseListMenu(line);
                    }
                    line = reader.ReadLine();
                }

                reader.Close();
                stream.Close();

            }
        }
        /// <summary>
        /// 创建新案例
        /// </summary>
        /// <param name="case_name">新案例名</param>
        /// <returns>创建成功返回true，失败返回false</returns>
        private bool CreateNewCase(string case_name)
        {
            // Only the empty string is rejected; a name of spaces passes and is used untrimmed as
            // a folder name.
            if (case_name == "")
            {
                PopupWarnningWindow("当前案例名为空，请先输入要创建的案例名！");
                return false;
            }
            // A name counts as a duplicate only when it is listed and its BlueID.xls exists.
            if (_caseNameList.Contains(case_name) && File.Exists(_fileDir + "/" + case_name + "/BlueID.xls"))
            {
                PopupWarnningWindow("案例名：" + case_name + "，该案例已创建，请勿重复创建案例！");
                return false;
            }
            string case_config_dir = Blueprint_TEE_Global.DATA_ROOT + Blueprint_TEE_Global.FRAME_DOC_NAME
                + Blueprint_TEE_Global.CONFIG + "/TEE";
            // Both templates must exist before anything is created, so a missing template leaves
            // the disk and the list untouched.
            if (File.Exists(case_config_dir + "/BlueID.xls") && File.Exists(case_config_dir + "/Blue1.xls"))
            {
                if (!Directory.Exists(_fileDir))
                {
                    Directory.CreateDirectory(_fileDir);
                }
                if (!Directory.Exists(_fileDir + "/" + case_name))
                {
                    Directory.CreateDirectory(_fileDir + "/" + case_name);
                }

                // Overwrite is true, so an existing case folder gets fresh templates in place of
                // its old spreadsheets.
                File.Copy(case_config_dir + "/BlueID.xls",_fileDir + "/" + case_name + "/BlueID.xls",true);
                File.Copy(case_config_dir + "/Blue1.xls",_fileDir + "/" + case_name + "/Blue1.xls",true);

                // The index file and buttons are updated before the case becomes current and its
                // name is shown.
                UpdateCaseFile(case_name);
                _caseName = case_name;
                Blue_UGUIRoot.SetTextValue(_canvasID, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.CaseName.Name", _caseName);
                Blueprint_TEE_Global.CASE_NAME = _caseName;
                // Tables are reloaded only when this case differs from the last one loaded;
                // FileEvent is then called with an empty string.
                if(_caseName != _formerCaseName)
                {
                    Debug.Log("创建新案例：" + _caseName + "，重新加载所有表格！");
                    _args.Clear();
                    _args.CaseName = _caseName;
                    _args.Type = TEEDataCenterEventArgs.ActionType.Edit;
                    _editorManager.TEEEvent("加载新案例", _args);
                    _formerCaseName = _caseName;
                    _editorManager.FileEvent("");
                }
                return true;
            }
            else
            {
                PopupWarnningWindow("配置文件中，BlueID.xls和Blue1.xls文件不存在！");
                return false;
            }
        }
        /// <summary>
        /// 更新案例索引文件及案例对应案例列表按钮
        /// </summary>
        /// <param name="new_case_name">新案例名</param>
        private void UpdateCaseFile(string new_case_name)
        {
            // Appends to the in-memory list, then rewrites the whole index from it;
            // FileMode.Create creates or truncates the file, so lines that CaseListInit skipped,
            // such as blanks or cases without BlueID.xls, are dropped from it.
            _caseNameList.Add(new_case_name);
            CaseListMenu(new_case_name);
            FileStream sw = new FileStream(_fileDir + "/" + _caseIndexFile, FileMode.Create, FileAccess.Write);
            StreamWriter writter = new StreamWriter(sw);//自动创建相应文件
            foreach (var c in _caseNameList)
            {
                writter.WriteLine(c);
            }
            writter.Close();
            sw.Close();
        }

        /// <summary>
        /// 案例列表创建与维护
        /// </summary>
        /// <param name="case_name">案例按钮对应的案例名</param>
        private void CaseListMenu(string case_name)
        {
            if (_dynamicBtn == null || _content == null)
            {
                return;
            }

            float start_x = 10;//最初案例菜单第一列坐标参数
            float start_y = -15;//最初案例菜单第一行坐标参数
            float btn_width = 30;//按钮宽度
            float btn_sep = 10;//按钮间隔
            // The first case reuses the template button itself and keeps its place; later cases
            // are clones.
            if (_caseBtnList.Count == 0)
            {
                _dynamicBtn.gameObject.SetActive(true);
                _caseBtnList.Add(_dynamicBtn);
            }
            else
            {
                Transform newBtn = UnityEngine.Object.Instantiate(_dynamicBtn);
                newBtn.SetParent(_content);
                // Each clone goes 40 units (a 30-unit button plus a 10-unit gap) below the
                // previous one: with one button already listed, the new one sits at (10, -15 -
                // 40*1) = (10, -55).
                newBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(start_x, start_y - 40 * _caseBtnList.Count);
                _caseBtnList.Add(newBtn);
                // Named after its 1-based position, matching the template's "Button1".
                newBtn.name = "Button" + _caseBtnList.Count;
                // Content height fits n buttons plus a 30-unit margin and never drops below 181.4:
                // for n = 2, 30*2 + 30 + 10*1 = 100 is raised to 181.4; for n = 5 it is 150 + 30 +
                // 40 = 220.
                float content_size = btn_width * _caseBtnList.Count + 30 + btn_sep * (_caseBtnList.Count - 1);
                if (content_size <= 181.4f)
                {
                    content_size = 181.4f;
                }

                _content.GetComponent<RectTransform>().sizeDelta = new Vector2(186.6f, content_size);
            }

            _caseBtnList[_caseBtnList.Count - 1].Find("Text").GetComponent<Text>().text = case_name;
            // The key is the button's 1-based position as a string, numbered the same way as its
            // name.
            string case_btn_index = _caseBtnList.Count.ToString();
            if (_caseListMenuDic.ContainsKey(case_btn_index))
            {
                _caseListMenuDic[case_btn_index] = case_name;
            }
            else
            {
                _caseListMenuDic.Add(case_btn_index, case_name);
            }
            // The lambda captures this button's key, so each click records its own index before
            // entering the case through ButtonEvent.
            _caseBtnList[_caseBtnList.Count - 1].GetComponent<Button>().onClick.AddListener(() =>
            {
                SetCurrentCaseName(case_btn_index);
                ButtonEvent("进入案例", "主菜单", "自动记录编辑器", ActionType.LogicSwitch);
            });
        }
        ///<summary>所有用户选择的案例按钮名称都会通过此接口传递并存储</summary>
        private void SetCurrentCaseName(string case_name)
        {
            // The value stored is a button's index key into _caseListMenuDic, not a case name.
            _tempCaseIndex = case_name;
        }
        /// <summary>
        /// 根据用户选择的按钮进行相应的动作
        /// </summary>
        /// <param name="index">按钮序号：与_caseListMenuDic中的索引所对应</param>
        /// <returns>选择案例成功返回true，否则返回false</returns>
        private bool CaseChoose(string index)
        {
            // An unknown key only logs and returns false, so ButtonEvent switches no panel.
            if (_caseListMenuDic.ContainsKey(index))
            {
                Debug.Log("当前选择案例：" + _caseListMenuDic[index]);
                _caseName = _caseListMenuDic[index];
                Blueprint_TEE_Global.CASE_NAME = _caseName;
                // Choosing the case that is already loaded skips the reload but still refreshes
                // the name label below.
                if (_caseName != _formerCaseName)
                {
                    Debug.Log("打开新案例：" + _caseName + "，重新加载所有表格！");
                    _args.Clear();
                    _args.CaseName = _caseName;
                    _args.Type = TEEDataCenterEventArgs.ActionType.Edit;
                    _editorManager.TEEEvent("加载新案例", _args);
                    _formerCaseName = _caseName;
                }
                Blue_UGUIRoot.SetTextValue(_canvasID, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.CaseName.Name", _caseName);
                return true;
            }
            Debug.Log("出现了没有预料的情况，按钮ID：" + index);


            return false;
        }
        #endregion

        public void PlayControlSetter(Action<string> play_event)
        {
        }

        public void PopupWarnningWindow(string msg)
        {

            // All spaces are removed, including any inside paths or names quoted in the message.
            msg = msg.Replace(" ", "");
            Blue_UGUISwitch.SetTextValue(_canvasID, "__BlueCanvas.PopupWindow.Msg", msg);
            Blue_TEE_UI.SwitchMainUGUI("弹出式窗口", "弹出式窗口");
            
        }
        public void Clear()
        {
        }
    }
}
