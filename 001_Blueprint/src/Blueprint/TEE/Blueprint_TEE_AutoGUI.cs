/*
 * Draws an immediate-mode case editor as a small state machine. On every GUI pass OnGUI draws one
 * of four main windows (root, case list, new case or edit), chosen by _currentState. It also draws
 * an independent warning window whenever _warnSwitch is set. Button handlers inside the window
 * callbacks only change _currentState or the warning fields, so the result appears on the next
 * pass. Cases are stored as one folder per case under Blueprint_TEE_Global.TEE_PATH, plus an index
 * text file with one name per line; LoadCaseIndex reads that file into _caseIndex and
 * UpdateCaseIndex writes it back. A second class keeps a table from command strings to callbacks
 * and runs the one registered for a command.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Blueprint.TEE;
using Blueprint.framework.impl;
using System.IO;
using Object = UnityEngine.Object;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_AutoGUI
    {
        //教练考自动记录主界面
        private string[] _optionsRoot = { "案例选择", "添加新案例", "返回" };
        /// <summary>
        /// Labels for a nine-button command window; AutoRoot forwards every label except "返回" to
        /// the callback set through Setter.
        /// </summary>
        private string[] _options = { "启动", "暂停", "继续", "撤销", "重做", "时间清零", "输出", "播放", "返回" };
        /// <summary>
        /// Width and height are replaced in the constructor so that the root buttons fit.
        /// </summary>
        private Rect _rootRect = new Rect(100f, 100f, 40f, 80f);
        //案例列表界面
        private Rect _caseListRect = new Rect(100f, 100f, 300f, 460f);
        /// <summary>
        /// Scrollable content area inside the case list; CaseListWindow recomputes its height on
        /// every pass.
        /// </summary>
        private Rect _listViewRect = new Rect(0f, 0f, 240f, 230f);
        private Rect _listScrollRect = new Rect(40f, 40f, 250f, 350f);
        private Vector2 _guiScrollPos = Vector2.zero;//滚动位置
        public float _windowWidth = 200;//窗口Btn宽，列表容器宽=_windowWidth+40
        private float _windowHeight = 30;//窗口Btn长
        private float _windowHDelta = 5f;//窗口间隔
        //新案例界面
        private Rect _newCaseRect = new Rect(100f, 100f, 40f, 80f);
        //案例编辑器界面
        private Rect _editRect = new Rect(100f, 100f, 600f, 400f);


        private string _caseName = "案例名";
        private float _btnHeight = 30f;
        private float _btnSeparation = 15f;
        private float _btnWidth = 150;
        /// <summary>
        /// Case names as read from the index file; LoadCaseIndex replaces the whole list on each
        /// read, so it mirrors the file instead of accumulating names.
        /// </summary>
        private List<string> _caseIndex = new List<string>();
        /// <summary>
        /// Changed only inside the window callbacks, so the new window appears on the following GUI
        /// pass.
        /// </summary>
        private AutoRecordState _currentState;
        /// <summary>
        /// Receives the command label; while it is null, commands are not forwarded.
        /// </summary>
        private Action<string> _event;
        //所有弹出警告窗口
        private bool _warnSwitch = false;
        private string _warnMsg = "";
        /// <summary>
        /// Every warning path recenters this rect before raising _warnSwitch; on a 1920x1080 screen
        /// it lands at x (1920-300)/2 = 810 and y (1080-160)/2 = 460.
        /// </summary>
        private Rect _warnRect = new Rect(100f, 100f, 300f, 160f);
        public Blueprint_TEE_AutoGUI()
        {
            // Each of the three buttons is 30 high, with 15 units of space above each and below
            // the last: (3+1)*15 + 30*3 = 150; the width adds 30 to the 150 button width, giving
            // 180.
            _rootRect.height = (_optionsRoot.Length + 1) * _btnSeparation + _btnHeight * _optionsRoot.Length;
            _rootRect.width = _btnWidth + 30;
            _newCaseRect.width = _btnWidth + 30;
            _newCaseRect.height = 180f;
        }
        public void Setter(Action<string>event_receiver)
        {
            _event = event_receiver;
        }

        public void OnGUI()
        {
            // Only one main window is drawn per pass, so all four can share window ID 53.
            if(_currentState == AutoRecordState.Root)
            {
                _rootRect = GUI.Window(53, _rootRect, AutoRecordRoot, "自动记录功能主界面");
            }
            else if(_currentState == AutoRecordState.CaseList)
            {
                _caseListRect = GUI.Window(53, _caseListRect, CaseListWindow, "案例列表窗口");
            }
            else if(_currentState == AutoRecordState.NewCase)
            {
                _newCaseRect = GUI.Window(53, _newCaseRect, NewCaseUI, "新建案例");
            }
            else if(_currentState == AutoRecordState.Edit)
            {
                _editRect = GUI.Window(53, _editRect,EditorWindow, "案例自动记录管理界面");
            }

            // The warning has its own ID, 55, so it can stay open beside whichever main window is
            // showing, even after the state changes.
            if(_warnSwitch)
            {
                _warnRect = GUI.Window(55, _warnRect, WarnWindow, "警告窗口");
            }
        }
        //根窗口GUI
        void AutoRecordRoot(int window_id)
        {
            for(int i = 0; i < _optionsRoot.Length; ++i)
            {
                // Buttons are stacked at y = i*30 + (i+1)*15 + 5, giving 20, 65 and 110, so the
                // last one ends at 140 inside the 150-high window.
                if(GUI.Button(new Rect(15, i * _btnHeight + (i + 1) * _btnSeparation + 5,_btnWidth, _btnHeight), _optionsRoot[i]))
                {
                    if(_optionsRoot[i] == "返回")
                    {
                        continue;
                    }
                    else if(_optionsRoot[i] == "案例选择")
                    {
                        Debug.Log("建设中ing！");
                        // The list opens only if the TEE folder exists; otherwise LoadCaseList has
                        // already raised a warning and the root window stays.
                        if(LoadCaseList())
                        {
                            _currentState = AutoRecordState.CaseList;
                        }
                    }
                    else if(_optionsRoot[i] == "添加新案例")
                    {
                        _currentState = AutoRecordState.NewCase;
                    }
                }
            }

            GUI.DragWindow();
        }
        //案例列表窗口GUI
        void CaseListWindow(int window_id)
        {
            // Each row takes 35 units (a 30-unit button plus a 5-unit gap), and the content grows
            // past the 330 minimum only when the rows need more: 10 cases need 350 and scroll,
            // while 9 need 315 and keep 330.
            if(_caseIndex.Count * (_windowHeight + _windowHDelta) > 330)
            {
                _listViewRect.height = _caseIndex.Count * (_windowHeight + _windowHDelta);
            }
            else
            {
                _listViewRect.height = 330;
            }

            // The scroll position is kept in _guiScrollPos across passes; both scrollbars are
            // shown only when needed.
            _guiScrollPos = GUI.BeginScrollView(_listScrollRect, _guiScrollPos, _listViewRect, false, false);
            for(int i = 0; i < _caseIndex.Count; ++i)
            {
                if(GUI.Button(new Rect(0, (_windowHeight + _windowHDelta) * i, _windowWidth, _windowHeight), _caseIndex[i]))
                {
                    Debug.Log("选择案例：" + _caseIndex[i]);
                }
            }

            GUI.EndScrollView();

            if(GUI.Button(new Rect(50, 400, 100, 30), "返回"))
            {
                _currentState = AutoRecordState.Root;
            }

            GUI.DragWindow();
        }
        //添加新案例GUI
        void NewCaseUI(int window_id)
        {
            _caseName = GUI.TextField(new Rect(40, 30, 100, 25), _caseName);
            if(GUI.Button(new Rect(40, 75,100, 30), "确定"))
            {
                // On failure NewCaseInit has already filled the warning with the reason, so only
                // success is handled here; the success notice reuses the warning window.
                if(NewCaseInit(_caseName))
                {
                    _warnRect.x = (Screen.width - _warnRect.width) / 2;
                    _warnRect.y = (Screen.height - _warnRect.height) / 2;
                    _warnMsg = "案例：" + _caseName + "，案例创建成功！";
                    _warnSwitch = true;

                    _currentState = AutoRecordState.Edit;
                }
            }

            if(GUI.Button(new Rect(40, 125, 100, 30), "返回"))
            {
                _currentState = AutoRecordState.Root;
            }
            GUI.DragWindow();
        }

        /// <summary>
        /// Stacks its buttons like the root window but without the extra 5-unit offset; "返回" and a
        /// null callback both stop forwarding.
        /// </summary>
        void AutoRoot(int window_id)
        {
            for(int i = 0;i < _options.Length;++i)
            {
                if(GUI.Button(new Rect(15, i * _btnHeight + (i + 1) * _btnSeparation, _btnWidth, _btnHeight), _options[i]))
                {
                    Debug.Log("启动：" + _options[i]);

                    if(_options[i] != "返回" && _event != null)
                    {
                        _event(_options[i]);
                    }
                }
            }

            GUI.DragWindow();
        }

        void EditorWindow(int window_id)
        {
            if(GUI.Button(new Rect(40, 100, 100, 30), "记录当前状态为初始状态"))
            {
                Debug.Log("记录初始状态建设中Ing！");
            }

            GUI.DragWindow();
        }

        /// <summary>
        /// Closing only lowers the flag; the message stays until the next warning replaces it.
        /// </summary>
        void WarnWindow(int window_id)
        {
            GUI.Label(new Rect(20, 30, 260, 180),_warnMsg);
            if(GUI.Button(new Rect(75, 120, 150, 30), "确定"))
            {
                _warnSwitch = false;
            }
            GUI.DragWindow();
        }

        ///<summary>初始化案例</summary>
        ///<param name="new_case_name">新案例名</param>
        ///<returns>创建成功返回true，否则返回false</returns>
        private bool NewCaseInit(string new_case_name)
        {
            // The case root must exist before anything is loaded or created.
            if(!Directory.Exists(Blueprint_TEE_Global.TEE_PATH))
            {
                _warnRect.x = (Screen.width - _warnRect.width) / 2;
                _warnRect.y = (Screen.height - _warnRect.height) / 2;
                _warnMsg = "项目：" + StateGlobalVar.TaskName + "，教练考“TEE”目录不存在！";
                _warnSwitch = true;
                return false;
            }

            // Reloads the index from disk before checking; paths are joined to TEE_PATH with no
            // separator added.
            LoadCaseIndex(Blueprint_TEE_Global.TEE_PATH + "案例索引.txt");
            // Checks run from the most specific case to the least: a name both indexed and on
            // disk, then indexed only, then folder only. Each gives its own warning and leaves the
            // disk unchanged, and names are compared exactly, case-sensitive and untrimmed.
            if(_caseIndex.Contains(new_case_name) && Directory.Exists(Blueprint_TEE_Global.TEE_PATH +new_case_name))
            {
                _warnRect.x = (Screen.width - _warnRect.width) / 2;
                _warnRect.y = (Screen.height - _warnRect.height) / 2;
                _warnMsg = "项目：" + StateGlobalVar.TaskName + "，该案例已创建，请手动删除！";
                _warnSwitch = true;
                return false;
            }
            else if(_caseIndex.Contains(new_case_name))
            {
                _warnRect.x = (Screen.width - _warnRect.width) / 2;
                _warnRect.y = (Screen.height - _warnRect.height) / 2;
                _warnMsg = "项目：" + StateGlobalVar.TaskName + "，该案例在“案例索引.txt”中有记录，请手动删除！";
                _warnSwitch = true;
                return false;
            }
            else if(Directory.Exists(Blueprint_TEE_Global.TEE_PATH + new_case_name))
            {
                _warnRect.x = (Screen.width - _warnRect.width) / 2;
                _warnRect.y = (Screen.height - _warnRect.height) / 2;
                _warnMsg = "项目：" + StateGlobalVar.TaskName + "，该案例文件夹在TEE目录下已存在，请手动删除！";
                _warnSwitch = true;
                return false;
            }
            else
            {
                // Order is folder, then index, then template copies; if a template is missing,
                // File.Copy throws after the folder and the index entry already exist, and no true
                // is returned.
                Directory.CreateDirectory(Blueprint_TEE_Global.TEE_PATH + new_case_name);
                _caseIndex.Add(new_case_name);
                UpdateCaseIndex(Blueprint_TEE_Global.TEE_PATH + "案例索引.txt");

                string case_config_dir = Blueprint_TEE_Global.DATA_ROOT + Blueprint_TEE_Global.FRAME_DOC_NAME
                    + Blueprint_TEE_Global.CONFIG + "/TEE";
                // Every new case starts from the same two template spreadsheets in the TEE config
                // folder.
                File.Copy(case_config_dir + "/BlueID.xls", Blueprint_TEE_Global.TEE_PATH + new_case_name + "/BlueID.xls",true);
                File.Copy(case_config_dir + "/Blue1.xls", Blueprint_TEE_Global.TEE_PATH + new_case_name + "/Blue1.xls", true);
            }
            return true;
        }
        ///<summary>从指定目录中读取案例索引</summary>
        private void LoadCaseIndex(string file_path)
        {
            // Cleared before reading, so a missing index file leaves an empty list rather than
            // stale names.
            _caseIndex.Clear();
            if(File.Exists(file_path))
            {
                FileStream stream = new FileStream(file_path, FileMode.Open, FileAccess.Read);
                StreamReader reader = new StreamReader(stream);

                string line = reader.ReadLine();
                while(line != null)
                {
                    // Duplicate lines are dropped and the first occurrence is kept; lines are not
                    // trimmed, so " A" and "A" count as different names, and a blank line is kept
                    // once.
                    if(!_caseIndex.Contains(line))
                    {
                        _caseIndex.Add(line);
                    }
                    line = reader.ReadLine();
                }

                reader.Close();
                stream.Close();

            }
        }
        ///<summary>将案例索引写入所对应索引文件</summary>
        private void UpdateCaseIndex(string file_path)
        {
            // Creates the index file if it is missing, as long as its folder exists; FileMode.Create
            // truncates it, so afterwards the file holds exactly the entries of _caseIndex.
            if(Directory.Exists(Path.GetDirectoryName(file_path)))
            {
                FileStream sw = new FileStream(file_path, FileMode.Create, FileAccess.Write);
                StreamWriter writter = new StreamWriter(sw);

                foreach(var c in _caseIndex)
                {
                    writter.WriteLine(c);
                }
                writter.Close();
                sw.Close();
            }
        }
        /// <summary>案例列表窗口GUI调用时所执行的初始化操作</summary>
        private bool LoadCaseList()
        {
            // Same existence check and warning as NewCaseInit, so the list window never opens
            // without a case root.
            if(!Directory.Exists(Blueprint_TEE_Global.TEE_PATH))
            {
                _warnRect.x = (Screen.width - _warnRect.width) / 2;
                _warnRect.y = (Screen.height - _warnRect.height) / 2;
                _warnMsg = "项目：" + StateGlobalVar.TaskName + "，教练考“TEE”目录不存在！";
                _warnSwitch = true;
                return false;
            }

            LoadCaseIndex(Blueprint_TEE_Global.TEE_PATH+"案例索引.txt");

            return true;
        }

        /// <summary>
        /// Values select which main window OnGUI draws; Root is zero and so is the initial state.
        /// </summary>
        private enum AutoRecordState
        {
            Root = 0,
            CaseList = 1,
            NewCase = 2,
            Edit = 3,
        }
    }



    /// <summary>
    /// Routes command strings to registered callbacks, so a sender can trigger an action without
    /// holding the handler itself.
    /// </summary>
    public class Blueprint_TEE_GUIMediation
    {
        Dictionary<string, Action<string>> _auto = new Dictionary<string, Action<string>>();

        public Blueprint_TEE_GUIMediation()
        {

        }
        public void Add(string key,Action<string>action)
        {
            // A second Add for an existing key is ignored, so the first registered action wins.
            if (!_auto.ContainsKey(key))
            {
                _auto.Add(key,action);
            }
        }
        public void Active(string cmd)
        {
            // Unknown commands are ignored; a known command passes its own key as the argument,
            // letting one action serve several commands.
            if (_auto.ContainsKey(cmd))
            {
                _auto[cmd](cmd);
            }
        }
    }
}
