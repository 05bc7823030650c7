/*
 * Builds a per-project index of UGUI elements by walking every node under a Canvas and naming each
 * one by its dotted path from the canvas, such as "MainCanvas.Panel.OK". During the walk, buttons
 * get a click listener that forwards the project name and path to ButtonEvent, and toggles,
 * sliders and scrollbars get a new BlueVar named after their path plus an updater. Text and
 * InputField contents that start with "*", "$" or "%" are replaced by the current value of a named
 * BlueVar or formula; "*" and "$" values are also registered with Blue_UGUI_Update. All state sits
 * in static dictionaries keyed first by project name. _projectName holds the project captured by
 * the most recent CreateUGUI call, and the button and lookup methods read it, so CreateUGUI must
 * run for the active project first. Clear() drops everything at once, while Clear(project) also
 * disables that project's canvases and detaches its listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.api;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;

namespace Blueprint.framework.impl
{
    public class Blue_UGUI_Manager
    {
        /// <summary>
        /// Maps project name to canvas name to that canvas's UGUIComponent index. Each canvas is
        /// scanned at most once per project, because CreateUGUI returns early when the pair is
        /// already present.
        /// </summary>
        private static Dictionary<string, Dictionary<string, UGUIComponent>> _uGUIDic = new Dictionary<string, Dictionary<string, UGUIComponent>>();
        /// <summary>
        /// Holds the Text components that serve as InputField text, per project. The Text branch of
        /// TransRecursion checks this list so that an input's inner Text is not processed a second
        /// time as a standalone label.
        /// </summary>
        private static Dictionary<string, List<Text>> _inputFieldRecord = new Dictionary<string, List<Text>>();
        /// <summary>
        /// Holds buttons per project, keyed by full dotted path. The key check stops a second
        /// listener being added for the same path, and Clear(project) uses the list to remove
        /// listeners.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Button>> _uGUIBtnDic = new Dictionary<string, Dictionary<string, Button>>();
        /// <summary>
        /// Set from StateGlobalVar.ActiveProjectName on each CreateUGUI call. TransRecursion,
        /// AddButton, IsCreatedButton and both GetUGUIGameObejct methods read this field rather
        /// than taking a project argument.
        /// </summary>
        private static string _projectName = "";
        /// <summary>
        /// Holds the input field updaters per project by path. They are kept only so that
        /// Clear(project) can call Clear on each one.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Blue_UGUI_InputField_Update>> _updateInput = new Dictionary<string, Dictionary<string, Blue_UGUI_InputField_Update>>();
        private static Dictionary<string, Dictionary<string, Blue_UGUI_Toggle_Update>> _toggle = new Dictionary<string, Dictionary<string, Blue_UGUI_Toggle_Update>>();
        /// <summary>
        /// Holds both slider and scrollbar updaters, because both share the Blue_UGUI_Slider_Update
        /// type.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Blue_UGUI_Slider_Update>> _slider = new Dictionary<string, Dictionary<string, Blue_UGUI_Slider_Update>>();
        /// <summary>
        /// Records each bound element's original marker text, such as "*score", before the scan
        /// overwrites it with a value.
        /// </summary>
        private static Blue_UGUI_Origin_Text _oriTextRecorder = new Blue_UGUI_Origin_Text();

        /// <summary>
        /// 注册“继续游戏”事件
        /// </summary>
        static Blue_UGUI_Manager()
        {
            // Hooks Clear into both BlueprintReset callbacks. The delegate type of each hook
            // decides which Clear overload gets bound.
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }
        /// <summary>
        /// 初始化，需放置于游戏Awake()
        /// </summary>
        public static void Init()
        {
            // Unity's FindObjectsOfType returns only active objects, so inactive canvases are
            // skipped here. Each canvas is then passed on by name and found again by name inside
            // CreateUGUI.
            Canvas[] canvases = Object.FindObjectsOfType<Canvas>();
            foreach (Canvas item in canvases)
            {
                CreateUGUI(item.name);
            }
        }
        /// <summary>
        /// 创建UGUI元素单元，此时UGUI元素需激活
        /// </summary>
        /// <param name="canvas"></param>
        /// <returns></returns>
        public static bool CreateUGUI(string canvas)
        {
            _projectName = StateGlobalVar.ActiveProjectName;
            // Returning true for an already scanned canvas prevents duplicate listeners and
            // repeated variable creation.
            if (_uGUIDic.ContainsKey(_projectName))
            {
                if (_uGUIDic[_projectName].ContainsKey(canvas))
                {
                    return true;
                }
            }
            else
            {
                // The project entry is created before the canvas lookup, so if the lookup fails
                // below, an empty entry is left behind.
                _uGUIDic.Add(_projectName, new Dictionary<string, UGUIComponent>());
            }
            GameObject canvasObj = GameObjectTools.FindGameObject(canvas);
            if (canvasObj == null)
            {
                Debug.LogError("Canvas画布物体：" + canvas + "，该物体在场景中不存在，请检查！");
                return false;
            }
            Canvas canvasComponent = canvasObj.GetComponent<Canvas>();
            if (canvasComponent == null)
            {
                Debug.LogError("Canvas画布物体：" + canvas + "，该物体没有加载Canvas组件，请检查！");
                return false;
            }
            if (!canvasComponent.enabled)
            {
                // Enables the Canvas component, because a canvas whose component was disabled
                // would otherwise stay invisible after registration.
                canvasComponent.enabled = true;
            }
            if (canvasObj != null)
            {
                // The canvas node itself is not indexed, only its descendants. Each child gets the
                // prefix "canvas.", so child "Panel" of "MainCanvas" becomes "MainCanvas.Panel".
                _uGUIDic[_projectName].Add(canvas, new UGUIComponent(canvas, canvasObj));
                foreach (Transform item in canvasObj.transform)
                {
                    TransRecursion(item, canvas + ".", _uGUIDic[_projectName][canvas]);
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建UGUI元素单元，此时UGUI元素需激活
        /// </summary>
        /// <param name="canvas">Canvas画布名字，可以是节点名，也可以是节点树名字</param>
        /// <param name="ui">ui控件名字，可以是节点名，也可以是节点树名字</param>
        /// <returns></returns>
        public static bool CreateUGUI(string canvas, string ui)
        {
            _projectName = StateGlobalVar.ActiveProjectName;
            // Scans the canvas if needed, then checks the element. IsCreated accepts ui with or
            // without the canvas prefix.
            bool canvasCreated = CreateUGUI(canvas);
            if (canvasCreated)
            {
                return _uGUIDic[_projectName][canvas].IsCreated(canvas, ui);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 递归方法读取UGUI节点
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <param name="prefix">UI序列</param>
        /// <param name="ugui">UI单元</param>
        private static void TransRecursion(Transform parent, string prefix, UGUIComponent ugui)
        {
            // Builds the node's full path. For example, prefix "MainCanvas.Panel." plus node "OK"
            // gives "MainCanvas.Panel.OK". The component checks below are independent, so a node
            // carrying several component types goes through every matching branch.
            StringBuilder sb = new StringBuilder(prefix + parent.name);
            //按钮
            if (parent.GetComponent<Button>() != null)
            {
                if (!_uGUIBtnDic.ContainsKey(_projectName))
                {
                    _uGUIBtnDic.Add(_projectName, new Dictionary<string, Button>());
                }
                // A duplicate path only logs a warning, so only the first button found under that
                // path gets a listener and an entry.
                if (!_uGUIBtnDic[_projectName].ContainsKey(sb.ToString()))
                {
                    _uGUIBtnDic[_projectName].Add(sb.ToString(), parent.GetComponent<Button>());
                    string btnID = sb.ToString();
                    // The lambda captures these locals, so each click reports the project and path
                    // from scan time, not whatever _projectName holds later.
                    string proName = _projectName.Clone().ToString();
                    parent.GetComponent<Button>().onClick.AddListener(() => 
                    {
                        ButtonEvent.ButtonSentEvent(proName, btnID);
                    });
                }
                else
                {
                    Debug.LogWarning("项目名：" + _projectName + "，按钮全名：" + sb.ToString() + "，该按钮已创建！");
                }
            }
            //Toggle
            if (parent.GetComponent<Toggle>()!=null)
            {
                // The BlueVar is named after the element's full path. If any variable with that
                // name already exists, whether from another element or the formula table, no
                // variable, listener or updater is created.
                if (!BlueVarManager.IsCreated(sb.ToString()))
                {
                    // The variable starts from the toggle's current isOn state.
                    BlueVarManager.CreateVar(_projectName, sb.ToString(), "bool", parent.GetComponent<Toggle>().isOn);
                    Blueprint_TEE_Mediation.AddBlueVar(sb.ToString(), typeof(bool));
                    IBlueVar ibv = BlueVarManager.GetBlueVar(sb.ToString());
                    // The cast throws an InvalidCastException if the variable returned under this
                    // name is not a BlueBool.
                    Blue_UGUI_Toggle_Update toggleUGUI = new Blue_UGUI_Toggle_Update((BlueBool)ibv);
                    // Each user change to the toggle is forwarded to the updater.
                    parent.GetComponent<Toggle>().onValueChanged.AddListener((is_on)=> 
                    {
                        toggleUGUI.OnValueChange(is_on);
                    });
                    toggleUGUI.Add(parent.GetComponent<Toggle>());
                    if (!_toggle.ContainsKey(_projectName))
                    {
                        _toggle.Add(_projectName, new Dictionary<string, Blue_UGUI_Toggle_Update>());
                    }
                    if (!_toggle[_projectName].ContainsKey(sb.ToString()))
                    {
                        _toggle[_projectName].Add(sb.ToString(), toggleUGUI);
                    }
                }
                else
                {
                    Debug.LogWarning("项目名：" + _projectName + "，UGUI Toggle元素：" + sb.ToString() + "，对应的BlueBool变量已被创建，可能有重名的Toggle，也可能在公式表中有重名的BlueVar变量，请注意！");
                }
            }
            //滑块
            if (parent.GetComponent<Slider>()!=null)
            {
                if (!BlueVarManager.IsCreated(sb.ToString()))
                {
                    // A slider becomes a float variable that starts at the slider's current value,
                    // following the same pattern as the toggle branch.
                    BlueVarManager.CreateVar(_projectName, sb.ToString(), "float", parent.GetComponent<Slider>().value);
                    Blueprint_TEE_Mediation.AddBlueVar(sb.ToString(), typeof(float));
                    IBlueVar ibv = BlueVarManager.GetBlueVar(sb.ToString());
                    Blue_UGUI_Slider_Update sliderUGUI = new Blue_UGUI_Slider_Update((BlueFloat)ibv);
                    parent.GetComponent<Slider>().onValueChanged.AddListener((value)=> 
                    {
                        sliderUGUI.OnValueChange(value);
                    });
                    sliderUGUI.Add(parent.GetComponent<Slider>());
                    if (!_slider.ContainsKey(_projectName))
                    {
                        _slider.Add(_projectName, new Dictionary<string, Blue_UGUI_Slider_Update>());
                    }
                    if (!_slider[_projectName].ContainsKey(sb.ToString()))
                    {
                        _slider[_projectName].Add(sb.ToString(), sliderUGUI);
                    }
                }
                else
                {
                    Debug.LogWarning("项目名：" + _projectName + "，UGUI Slider元素：" + sb.ToString() + "，对应的BlueFloat变量已被创建，可能有重名的Slider，也可能在公式表中有重名的BlueVar变量，请注意！");
                }
            }
            //滚动条
            if (parent.GetComponent<Scrollbar>()!=null)
            {
                // A scrollbar also becomes a float variable and uses the slider updater type. It
                // is stored in _slider, so Clear(project) clears it along with the sliders.
                if (!BlueVarManager.IsCreated(sb.ToString()))
                {
                    BlueVarManager.CreateVar(_projectName, sb.ToString(), "float", parent.GetComponent<Scrollbar>().value);
                    Blueprint_TEE_Mediation.AddBlueVar(sb.ToString(), typeof(float));
                    IBlueVar ibv = BlueVarManager.GetBlueVar(sb.ToString());
                    Blue_UGUI_Slider_Update sliderUGUI = new Blue_UGUI_Slider_Update((BlueFloat)ibv);
                    parent.GetComponent<Scrollbar>().onValueChanged.AddListener((value) =>
                    {
                        sliderUGUI.OnValueChange(value);
                    });
                    sliderUGUI.Add(parent.GetComponent<Scrollbar>());
                    if (!_slider.ContainsKey(_projectName))
                    {
                        _slider.Add(_projectName, new Dictionary<string, Blue_UGUI_Slider_Update>());
                    }
                    if (!_slider[_projectName].ContainsKey(sb.ToString()))
                    {
                        _slider[_projectName].Add(sb.ToString(), sliderUGUI);
                    }
                }
                else
                {
                    Debug.LogWarning("项目名：" + _projectName + "，UGUI Scrollbar元素：" + sb.ToString() + "，对应的BlueFloat变量已被创建，可能有重名的Scrollbar，也可能在公式表中有重名的BlueVar变量，请注意！");
                }
            }
            //输入框
            if (parent.GetComponent<InputField>()!=null)
            {
                // Records the inner Text before the children are walked. Because the walk is
                // pre-order, the record exists by the time that child Text is reached.
                if (parent.GetComponent<InputField>().textComponent!=null)
                {
                    if (!_inputFieldRecord.ContainsKey(_projectName))
                    {
                        _inputFieldRecord.Add(_projectName, new List<Text>());
                    }
                    _inputFieldRecord[_projectName].Add(parent.GetComponent<InputField>().textComponent);
                }
                // Input text is trimmed before the marker check. Only values longer than one
                // character are examined, so a lone "*" is left as it is. boundName is the name after
                // the marker, so "*score" gives "score".
                string val = parent.GetComponent<InputField>().text.Trim();
                if (val.Length>1)
                {
                    string boundName = val.Substring(1);
                    // A "*" marker binds the field to a BlueVar. The field shows the variable's
                    // value, and edits are forwarded to OnBlueVarChange.
                    if (val.StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(boundName))
                        {
                            // The original text is recorded before val is overwritten with the
                            // variable's value.
                            _oriTextRecorder.AddInputField(_projectName, sb.ToString(), val, parent.GetComponent<InputField>());
                            IBlueVar ibv = BlueVarManager.GetBlueVar(boundName);
                            val = ibv.GetValue().ToString();
                            Blue_UGUI_InputField_Update input = new Blue_UGUI_InputField_Update(_projectName, ibv);
                            parent.GetComponent<InputField>().onValueChanged.AddListener((value) => 
                            {
                                input.OnBlueVarChange(value);
                            });
                            input.Add(parent.GetComponent<InputField>());
                            // When the project has no entry yet, it is created together with this
                            // field's entry. An existing path is not replaced.
                            if (_updateInput.ContainsKey(_projectName))
                            {
                                if (!_updateInput[_projectName].ContainsKey(sb.ToString()))
                                {
                                    _updateInput[_projectName].Add(sb.ToString(), input);
                                }
                            }
                            else
                            {
                                _updateInput.Add(_projectName, new Dictionary<string, Blue_UGUI_InputField_Update>());
                                _updateInput[_projectName].Add(sb.ToString(), input);
                            }
                            Blue_UGUI_Update.AddInputField(_projectName, sb.ToString(), parent.GetComponent<InputField>(), ibv, val);
                        }
                        else
                        {
                            // When the lookup fails, val keeps its marker text, so the trimmed
                            // original is written back below.
                            Debug.LogWarning("项目名：" + _projectName + "，变量名：" + sb.ToString() + "，对应UGUI元素Text值" + val + "，该变量无法在公式表中查找到，请检查！");
                        }
                    }
                    else if (val.StartsWith("$"))
                    {
                        // Formula lookups are scoped to _projectName, while BlueVar lookups take
                        // only the name.
                        if (FrameworkFormula.IsCreated(_projectName, boundName))
                        {
                            _oriTextRecorder.AddInputField(_projectName, sb.ToString(), val, parent.GetComponent<InputField>());
                            // The updater receives the formula name boundName, and edits go to
                            // OnFormulaChange instead of OnBlueVarChange.
                            Blue_UGUI_InputField_Update input = new Blue_UGUI_InputField_Update(_projectName, boundName);
                            val = FrameworkFormula.GetValueToString(_projectName, boundName);
                            parent.GetComponent<InputField>().onValueChanged.AddListener((value) =>
                            {
                                input.OnFormulaChange(value);
                            });
                            input.Add(parent.GetComponent<InputField>());
                            if (_updateInput.ContainsKey(_projectName))
                            {
                                if (!_updateInput[_projectName].ContainsKey(sb.ToString()))
                                {
                                    _updateInput[_projectName].Add(sb.ToString(), input);
                                }
                            }
                            else
                            {
                                _updateInput.Add(_projectName, new Dictionary<string, Blue_UGUI_InputField_Update>());
                                _updateInput[_projectName].Add(sb.ToString(), input);
                            }
                            Blue_UGUI_Update.AddInputField(_projectName, sb.ToString(), parent.GetComponent<InputField>(), boundName, val);
                        }
                        else
                        {
                            Debug.LogWarning("项目名：" + _projectName + "，变量名：" + sb.ToString() + "，对应UGUI元素Text值" + val + "，该变量无法在公式表中查找到，请检查！");
                        }
                    }
                    else if (val.StartsWith("%"))
                    {
                        // A "%" marker is a one-time substitution. The value is copied once, and
                        // no listener or update registration is made, so later variable changes do
                        // not appear.
                        if (BlueVarManager.IsCreated(boundName))
                        {
                            _oriTextRecorder.AddInputField(_projectName, sb.ToString(), val, parent.GetComponent<InputField>());
                            val = BlueVarManager.GetBlueVar(boundName).GetValue().ToString();
                        }
                        else
                        {
                            Debug.LogWarning("项目名：" + _projectName + "，变量名：" + sb.ToString() + "，对应UGUI元素Text值" + val + "，该变量无法在公式表中查找到，请检查！");
                        }
                    }
                }
                // Always writes val back, either as the substituted value or as the trimmed
                // original. Setting InputField.text raises onValueChanged when the text changes,
                // so a listener attached above also receives this value.
                parent.GetComponent<InputField>().text = val;
            }
            //文本
            if (parent.GetComponent<Text>()!=null)
            {
                // Skips Text that belongs to an InputField, which the input branch has already
                // handled.
                if (_inputFieldRecord.ContainsKey(_projectName) && _inputFieldRecord[_projectName].Contains(parent.GetComponent<Text>()))
                {

                }
                else
                {
                    // Unlike the input branch, this text is not trimmed, so a leading space stops
                    // a marker from matching.
                    string val = parent.GetComponent<Text>().text;
                    if (val.Length>1)
                    {
                        string boundName = val.Substring(1);
                        if (val.StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(boundName))
                            {
                                _oriTextRecorder.AddText(_projectName, sb.ToString(), val, parent.GetComponent<Text>());
                                IBlueVar ibv = BlueVarManager.GetBlueVar(boundName);
                                val = ibv.GetValue().ToString();
                                // Registers the label with Blue_UGUI_Update together with the
                                // variable and the value now shown. No UI listener is attached,
                                // because labels cannot be edited.
                                Blue_UGUI_Update.Add(_projectName, sb.ToString(), parent.GetComponent<Text>(), ibv, val);
                            }
                            else
                            {
                                Debug.LogWarning("项目名：" + _projectName + "，变量名：" + sb.ToString() + "，对应UGUI元素Text值" + val + "，该变量无法在公式表中查找到，请检查！");
                            }
                        }
                        else if (val.StartsWith("$"))
                        {
                            if (FrameworkFormula.IsCreated(_projectName, boundName))
                            {
                                _oriTextRecorder.AddText(_projectName, sb.ToString(), val, parent.GetComponent<Text>());
                                val = FrameworkFormula.GetValueToString(_projectName, boundName);
                                // Registers the label with the formula name boundName instead of a
                                // variable.
                                Blue_UGUI_Update.Add(_projectName, sb.ToString(), parent.GetComponent<Text>(), boundName, val);
                            }
                            else
                            {
                                Debug.LogWarning("项目名：" + _projectName + "，变量名：" + sb.ToString() + "，对应UGUI元素Text值" + val + "，该变量无法在公式表中查找到，请检查！");
                            }
                        }
                        else if (val.StartsWith("%"))
                        {
                            if (BlueVarManager.IsCreated(boundName))
                            {
                                // The "%" marker copies the value once and does not register it
                                // anywhere.
                                _oriTextRecorder.AddText(_projectName, sb.ToString(), val, parent.GetComponent<Text>());
                                val = BlueVarManager.GetBlueVar(boundName).GetValue().ToString();
                            }
                            else
                            {
                                Debug.LogWarning("项目名：" + _projectName + "，变量名：" + sb.ToString() + "，对应UGUI元素Text值" + val + "，该变量无法在公式表中查找到，请检查！");
                            }
                        }
                    }
                    parent.GetComponent<Text>().text = val;
                }
            }
           // Every node is indexed by its own name and its full path, whatever components it has.
           // This happens after its component handling and before its children are walked.
           ugui.Add(parent.name, sb.ToString(), parent.gameObject);
            if (parent.childCount > 0)
            {
                foreach (Transform item in parent)
                {
                    // Children are walked with the extended prefix, so paths grow one segment per
                    // level.
                    TransRecursion(item, sb.ToString() + ".", ugui);
                }
            }
        }
        
        /// <summary>
        /// 添加按钮
        /// </summary>
        /// <param name="btn">按钮脚本</param>
        /// <param name="canvas_hierarchy_name">按钮节点路径字符串，例如CAvas.Panel.Title.Button等格式</param>
        public static void AddButton(Button btn, string canvas_hierarchy_name)
        {
            // A null button is ignored. The button is filed under _projectName from the last
            // CreateUGUI call, so call CreateUGUI first. canvas_hierarchy_name should follow the
            // same dotted format as the scanned paths.
            if (btn!=null)
            {
                if (!_uGUIBtnDic.ContainsKey(_projectName))
                {
                    _uGUIBtnDic.Add(_projectName, new Dictionary<string, Button>());
                    _uGUIBtnDic[_projectName].Add(canvas_hierarchy_name, btn);
                }
                else if (!_uGUIBtnDic[_projectName].ContainsKey(canvas_hierarchy_name))
                {
                    _uGUIBtnDic[_projectName].Add(canvas_hierarchy_name, btn);
                }
                else
                {
                    Debug.LogWarning("项目名：" + _projectName + "，按钮全名：" + canvas_hierarchy_name + "，该按钮已创建！");
                    return;
                }
                string btnID = canvas_hierarchy_name.Clone().ToString();
                string proName = _projectName.Clone().ToString();
                // The listener is attached only when the name was newly registered above.
                btn.onClick.AddListener(() =>
                {
                    ButtonEvent.ButtonSentEvent(proName,btnID);
                });
            }
        }
        /// <summary>
        /// 判断指定项目中是否已经创建了该Canvas
        /// </summary>
        /// <param name="project_name"></param>
        /// <param name="canvas"></param>
        /// <returns></returns>
        public static bool IsCreatedCanvas(string project_name, string canvas)
        {
            // Unlike IsCreatedButton, this check takes an explicit project name instead of
            // _projectName.
            if (_uGUIDic.ContainsKey(project_name))
            {
                if (_uGUIDic[project_name].ContainsKey(canvas))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 判断指定项目中是否已创建该UGUI物体
        /// </summary>
        /// <param name="project_name">项目名</param>
        /// <param name="canvas">画布</param>
        /// <param name="ui">画布下的UGUI物体</param>
        /// <returns></returns>
        public static bool IsCreatedCanvas(string project_name, string canvas, string ui)
        {
            if (_uGUIDic.ContainsKey(project_name))
            {
                if (_uGUIDic[project_name].ContainsKey(canvas))
                {
                    // ui may be given with or without the canvas prefix. For example, "Panel.OK"
                    // and "MainCanvas.Panel.OK" both resolve to the same path.
                    return _uGUIDic[project_name][canvas].IsCreated(canvas, ui);
                }
            }
            return false;
        }
        /// <summary>
        /// 判断当前项目中是否已经创建了全名为btn_fullname的按钮
        /// </summary>
        /// <param name="btn_fullname">按钮全名</param>
        /// <returns></returns>
        public static bool IsCreatedButton(string btn_fullname)
        {
            // btn_fullname must be the full path including the canvas name, because buttons are
            // keyed that way during the scan.
            if (_uGUIBtnDic.ContainsKey(_projectName))
            {
                if (_uGUIBtnDic[_projectName].ContainsKey(btn_fullname))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 设置UGUI元素的激活状态
        /// </summary>
        /// <param name="project_name">项目名</param>
        /// <param name="canvas">Canvas节点名</param>
        /// <param name="ui">要管理状态的元素名</param>
        /// <param name="state">激活状态，true为激活物体，false为不激活物体</param>
        /// <param name="show_all">是否显示该物体后代所有物体的状态</param>
        public static void SetUGUIState(string project_name, string canvas, string ui, bool state, bool show_all)
        {
            // An unknown project or canvas is silently ignored. UGUIComponent.SetState treats an
            // empty ui as the canvas itself, a dotted ui as a path, and any other ui as a single
            // name.
            if (!_uGUIDic.ContainsKey(project_name) || !_uGUIDic[project_name].ContainsKey(canvas))
            {
                return;
            }
            _uGUIDic[project_name][canvas].SetState(canvas, ui, state, show_all);
        }
        /// <summary>
        /// 设置UGUI元素的激活状态
        /// </summary>
        /// <param name="project_name">项目名</param>
        /// <param name="canvas">Canvas节点名</param>
        /// <param name="ui">要管理状态的元素名</param>
        /// <param name="state">激活状态，0为不激活物体，其余为激活物体</param>
        /// <param name="show_all">是否显示该物体后代所有物体的状态</param>
        public static void SetUGUIState(string project_name, string canvas, string ui, int state, bool show_all)
        {
            if (!_uGUIDic.ContainsKey(project_name) || !_uGUIDic[project_name].ContainsKey(canvas))
            {
                return;
            }
            // Only 0 deactivates the element. Any other value, including a negative one, activates
            // it.
            if (state==0)
            {
                UGUIComponent uicom = _uGUIDic[project_name][canvas];
                uicom.SetState(canvas, ui, false, show_all);
            }
            else
            {
                _uGUIDic[project_name][canvas].SetState(canvas, ui, true, show_all);
            }
        }
        /// <summary>
        /// UGUI事件，输出事件名
        /// </summary>
        public static void UGUIEvent(string name)
        {
            Debug.LogWarning(name);
        }

        /// <summary>
        /// Toggle脚本的回调函数，测试用
        /// </summary>
        public static void ToggleD(bool value)
        {
            Debug.LogWarning("Current Value is " + value);
        }

        /// <summary>
        /// Slider脚本的回调函数，测试用
        /// </summary>
        public static void SliderD(float value)
        {
            Debug.LogWarning("Current Value is " + value);
        }

        /// <summary>
        /// 输入框脚本的回调函数，测试用
        /// </summary>
        public static void InputD(string value)
        {
            Debug.LogWarning("Current Value is " + value);
        }
        public static void EndD(string value)
        {
            Debug.Log("End Value is " + value);
        }

        /// <summary>
        /// 输入节点树某一节点的单名来得到游戏物体
        /// </summary>
        /// <param name="canvas_name"></param>
        /// <param name="single_name"></param>
        /// <returns></returns>
        public static GameObject GetUGUIGameObejctSingleName(string canvas_name, string single_name)
        {
            // Returns the first node found with this name during the walk. A node with the same
            // name elsewhere in the hierarchy cannot be reached this way.
            if (!_uGUIDic.ContainsKey(_projectName) || !_uGUIDic[_projectName].ContainsKey(canvas_name))
            {
                return null;
            }
            return _uGUIDic[_projectName][canvas_name].GetSingleNameGameObject(single_name);
        }

        /// <summary>
        /// 输入节点树某一节点的全称来得到游戏物体
        /// </summary>
        /// <param name="canvas_name"></param>
        /// <param name="full_name"></param>
        /// <returns></returns>
        public static GameObject GetUGUIGameObejctFullname(string canvas_name, string full_name)
        {
            if (!_uGUIDic.ContainsKey(_projectName) || !_uGUIDic[_projectName].ContainsKey(canvas_name))
            {
                return null;
            }
            // Adds the canvas prefix to full_name, so full_name must omit it. "Panel.OK" resolves
            // to "MainCanvas.Panel.OK", but "MainCanvas.Panel.OK" becomes
            // "MainCanvas.MainCanvas.Panel.OK" and returns null.
            return _uGUIDic[_projectName][canvas_name].GetFullnameGameObject(canvas_name + "." + full_name);
        }
        public static void Sleep(bool sleeping)
        {
            // Covers every project and canvas. Passing true enables every registered Canvas
            // component and passing false disables them all.
            List<string> pList = new List<string>(_uGUIDic.Keys);
            for (int i = 0; i < pList.Count; i++)
            {
                List<string> cList = new List<string>(_uGUIDic[pList[i]].Keys);
                for (int j = 0; j < cList.Count; j++)
                {
                    UGUIComponent uCom = _uGUIDic[pList[i]][cList[j]];
                    if (uCom.CanvasObj.GetComponent<Canvas>() != null)
                    {
                        _uGUIDic[pList[i]][cList[j]].CanvasObj.GetComponent<Canvas>().enabled = sleeping;
                    }
                }
            }
        }
        /// <summary>
        /// 清除数据1
        /// </summary>
        public static void Clear()
        {
            // Only empties the records. Unlike Clear(project), it leaves listeners attached and
            // canvases enabled, and it also resets _projectName to an empty string.
            _uGUIDic.Clear();
            _inputFieldRecord.Clear();
            _uGUIBtnDic.Clear();
            _toggle.Clear();
            _slider.Clear();
            _updateInput.Clear();
            _projectName = "";
            _oriTextRecorder.Clear();
        }

        /// <summary>
        /// 清除数据2
        /// </summary>
        /// <param name="project_name"></param>
        public static void Clear(string project_name)
        {
            if (_uGUIDic.ContainsKey(project_name))
            {
                List<string> key = new List<string>(_uGUIDic[project_name].Keys);
                for (int i = 0; i < key.Count; i++)
                {
                    // Disables each of the project's canvases before its index is dropped.
                    _uGUIDic[project_name][key[i]].CanvasObj.GetComponent<Canvas>().enabled = false;
                }
                _uGUIDic.Remove(project_name);
            }
            if (_inputFieldRecord.ContainsKey(project_name))
            {
                _inputFieldRecord.Remove(project_name);
            }
            if (_uGUIBtnDic.ContainsKey(project_name))
            {
                List<string> key = new List<string>(_uGUIBtnDic[project_name].Keys);
                for (int i = 0; i < key.Count; i++)
                {
                    // RemoveAllListeners removes only listeners added at runtime. Persistent
                    // onClick entries set in the Inspector stay in place.
                    _uGUIBtnDic[project_name][key[i]].onClick.RemoveAllListeners();
                }
                _uGUIBtnDic.Remove(project_name);
            }
            if (_toggle.ContainsKey(project_name))
            {
                List<string> key = new List<string>(_toggle[project_name].Keys);
                for (int i = 0; i < key.Count; i++)
                {
                    // Each updater is cleared before its dictionary is removed, so the clearing
                    // must happen while the entries are still reachable.
                    _toggle[project_name][key[i]].Clear();
                }
                _toggle.Remove(project_name);
            }
            if (_slider.ContainsKey(project_name))
            {
                List<string> key = new List<string>(_slider[project_name].Keys);
                for (int i = 0; i < key.Count; i++)
                {
                    _slider[project_name][key[i]].Clear();
                }
                _slider.Remove(project_name);
            }
            if (_updateInput.ContainsKey(project_name))
            {
                List<string> key = new List<string>(_updateInput[project_name].Keys);
                for (int i = 0; i < key.Count; i++)
                {
                    _updateInput[project_name][key[i]].Clear();
                }
                _updateInput.Remove(project_name);
            }
            // _projectName is left unchanged here, even when it names the project being cleared.
            _oriTextRecorder.Clear(project_name);
        }
    }
}
