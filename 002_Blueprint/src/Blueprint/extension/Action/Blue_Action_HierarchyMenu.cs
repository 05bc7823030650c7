/*
 * Builds a nested pop-up menu from a spreadsheet sheet and shows or hides it from a bool state
 * variable. ParaParser checks the seven parameters and reads the sheet. It clones the root's
 * template button once per row, nests each child button under its parent button and lays every
 * group out beside its parent; only top-level entries start visible. Hovering an entry with
 * children shows that group, and leaving it hides the group again. Clicking a leaf that has a
 * value writes the value and the row id into the two string variables, fires the custom trigger
 * and closes the menu. A press anywhere off the menu also closes it and sets the state to false.
 */
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Motion.MotionPlatform;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_HierarchyMenu : BlueActionBehaviour
    {
        public Blue_Action_HierarchyMenu()
        {
            // Active only switches the menu when the state variable's type is bool.
            AddType(typeof(bool));
        }

        private bool _switch = false;
        private bool _acceptMouse;
        /// <summary>
        /// Menu root in the scene, replaced in ParaParser. Its two children are the button and
        /// arrow templates cloned for each row.
        /// </summary>
        private BlueGameObject _dropDownObj = new BlueGameObject();
        private BlueString _blueString = new BlueString(), _blueString1 = new BlueString();
        private System.Action _customAction;

        /// <summary>
        /// Direct child ids of each entry; only entries that have children are keys.
        /// </summary>
        private Dictionary<string, List<string>> childMenu = new Dictionary<string, List<string>>();

        /// <summary>
        /// Parent id of each entry, keyed by id. Top-level entries map to the empty string, so the
        /// keys form the set of all ids.
        /// </summary>
        private Dictionary<string, string> menuParent = new Dictionary<string, string>();

        /// <summary>
        /// Button clone per id; used to place, show and hide entries.
        /// </summary>
        private Dictionary<string, GameObject> idObject = new Dictionary<string, GameObject>();

        /// <summary>
        /// A group holding any entry with an arrow gets arrowWidth times this as extra width.
        /// </summary>
        private int _rate = 2;
        /// <summary>
        /// Label width is scaled by this to leave margin. For example, 50 px of text gives a 70 px
        /// group unless the template is wider.
        /// </summary>
        private float _rate1 = 1.4f;
        /// <summary>
        /// True while the pointer is over the root; Update closes the menu on a press while it is
        /// false.
        /// </summary>
        bool _isIn;

        public override void Init(StateVariable state_variable)
        {
            // The state must hold a bool, and the menu's visibility follows it.
            _switch = (bool)StateVar.GetValue();
            _dropDownObj.Value.SetActive(_switch);
        }

        /// <summary>
        /// 参数有7个：
        /// 1、UGUI Button菜单的ROOT名，是规则中UGUI的名字 （UGUI类型）
        /// 2、表格文件（BlueText或BlueExcel）
        /// 3、层级菜单表格sheet名
        /// 4、是否接受随鼠标移动而移动 （Boolean类型）
        /// 5、点击菜单后传给个变量的值（BlueString类型）
        /// 6、点击菜单后传给个变量的值（BlueString类型）
        /// 7、点击响应的自定义触发（自定义触发类型）
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 7)
            {
                Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数个数错误，必须为7个参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            GameObject menuRoot = null, upArrowObj = null;
            var childHeight = 0f;
            var childWidth = 0f;
            var arrowWidth = 0f;

            ///第1个参数：规则树中UGUI MENU名
            if (para_array[0].StartsWith("*"))
            {
                // A leading * names an existing BlueVar, which must hold a GameObject; otherwise
                // the name is looked up with UGUITools.Find.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueGameObject))
                    {
                        _dropDownObj = (BlueGameObject)temp;
                    }
                    else
                    {
                        Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[0] +
                                       "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _dropDownObj = (BlueGameObject)UGUITools.Find(para_array[0]);
            }

            if (_dropDownObj.Value == null)
            {
                Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数值错误：" + para_array[0] + ",场景中不存在该物体！");
                return false;
            }

            //判断该UGUIMENU下子物体是否符合要求
            if (_dropDownObj.Value.transform.childCount != 2)
            {
                Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数值错误：" + para_array[0] +
                               ",该物体下的子物体数量不正确，应该为2个UGUI元素，其中第1个Button，表示层级菜单按钮，第2个为Image，表示箭头！");
                return false;
            }

            //进入退出
            var clickOut = _dropDownObj.Value.AddComponent<EventEnterExit>();
            // Root enter/exit only set _isIn, which lets Update tell presses on the menu from
            // presses outside it.
            clickOut.onEnter += EnterMenu;
            clickOut.onExit += ExitMenu;
            //获取到孩子，将其保存为prefab
            menuRoot = _dropDownObj.Value.transform.GetChild(0).gameObject;
            // Child 0 is the button template and child 1 the arrow template; both are hidden once
            // all clones exist.
            upArrowObj = _dropDownObj.Value.transform.GetChild(1).gameObject;

            //由menuRoot获取到宽高
            childHeight = menuRoot.GetComponent<RectTransform>().rect.height;
            // The template's height is the row height, and its width is the smallest width a group
            // may have.
            childWidth = menuRoot.GetComponent<RectTransform>().rect.width;
            arrowWidth = upArrowObj.GetComponent<RectTransform>().rect.width;

            ///第5个参数：点击菜单后传给变量的值
            if (para_array[4].StartsWith("*"))
            {
                // Both outputs must be existing *-prefixed BlueString variables; the menu writes
                // to them but never creates them.
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    var temp = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (temp.GetType() == typeof(BlueString))
                    {
                        _blueString = (BlueString)temp;
                    }
                    else
                    {
                        Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[4] +
                                       "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[4] + "，该变量必须是*开头的BlueString变量！");
                return false;
            }
            ///第6个参数：点击菜单后传给变量的值
            if (para_array[5].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                {
                    var temp = BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                    if (temp.GetType() == typeof(BlueString))
                    {
                        _blueString1 = (BlueString)temp;
                    }
                    else
                    {
                        Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[5] +
                                       "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[5] + "，该变量必须是*开头的BlueString变量！");
                return false;
            }

            /// <summary>第7个参数：自定义触发 </summary>
            var triggerEvent = BlueCustomTriggerManager.GetTriggerEvent(base.ProjectName, para_array[6]);
            // A trigger that is declared but not built yet gets SetAction queued with
            // AddDelayAction, so the action is attached later. An unknown name is an error.
            if (triggerEvent == null)
            {
                if (BlueCustomTriggerManager.ContainsCustomTrigger(base.ProjectName, para_array[6]))
                {
                    BlueCustomTriggerManager.AddDelayAction(base.ProjectName, para_array[6], SetAction);
                }
                else
                {
                    Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[6] + "，该自定义触发未定义！");
                    return false;
                }
            }
            else
            {
                SetAction(triggerEvent);
            }

            //获取第2个参数的地址
            var path = Application.dataPath + "/" + para_array[1];
            // The table path is relative to Application.dataPath.
            if (!File.Exists(path))
            {
                Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数值错误：" + para_array[1] + ",该路径下不存菜单文件!");
                return false;
            }
            var reader = new BlueExcelReader();
            ////获取excel中指定表格中的内容
            BlueTable blueTable = reader.TableReader(path, para_array[2], true);

            // Width of each group, keyed by the group's parent id; the empty key is the top level.
            var childWidthDict = new Dictionary<string, float>();
            //读取第1和第4列,确定层次关系
            for (var i = 0; i < blueTable.RowCount; i++)
            {
                // Columns are 0 parent id (empty for top level), 1 label, 2 value, 3 id. Ids must
                // be unique, and a parent must appear in an earlier row. Rows A (no parent) then B
                // (parent A) pass; B before A fails.
                if (menuParent.ContainsKey(blueTable[i][3]))
                {
                    Debug.LogError("HIERARCHY_MENU|层级菜单 其表格菜单ID：" + blueTable[i][3] + "重复！");
                    return false;
                }
                menuParent[blueTable[i][3]] = blueTable[i][0];
                if (!menuParent.ContainsKey(blueTable[i][0]) && blueTable[i][0] != string.Empty)
                {
                    Debug.LogError("HIERARCHY_MENU|层级菜单 其表格菜单ID：" + blueTable[i][0] + "层级关系顺序填写错误或者没有对应！");
                    return false;
                }
            }
            //统计含有子菜单的菜单所在层级，这些层级的宽度要增加
            List<string> childGreaterOne = new List<string>();

            //生成菜单的prefab
            for (var i = 0; i < blueTable.RowCount; i++)
            {
                // Anchoring at the parent's center makes every anchoredPosition below an offset
                // from that center.
                var menuObj = Object.Instantiate(menuRoot);
                menuObj.name = "HIERARCHY_MENU" + i;

                menuObj.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                menuObj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);

                // Only leaves with a non-empty value column get a click handler; entries with
                // children, or with an empty value, do nothing on click.
                if (blueTable[i][2] != string.Empty && !menuParent.ContainsValue(blueTable[i][3]))
                {
                    // Row values are copied into loop locals so each lambda keeps its own row's
                    // values.
                    var blueString = blueTable[i][2];
                    var blueString1 = blueTable[i][3];
                    var id = blueTable[i][3];
                    menuObj.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        SetBlueString(blueString, blueString1);
                        ActiveAction();
                        Disappear(id);
                    });
                }

                idObject[blueTable[i][3]] = menuObj;
                //有孩子，表示有下拉箭头
                if (menuParent.ContainsValue(blueTable[i][3]))
                {
                    // An entry with children gets an arrow at its top-right corner, an empty child
                    // list, and hover handlers that show and hide that list.
                    var upArrow = Object.Instantiate(upArrowObj);
                    upArrow.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
                    upArrow.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 1f);
                    upArrow.transform.SetParent(menuObj.transform);
                    upArrow.transform.localScale = Vector3.one;
                    childMenu.Add(blueTable[i][3], new List<string>());
                    var enterExit = menuObj.AddComponent<EventEnterExit>();
                    enterExit.SetID(blueTable[i][3]);
                    enterExit.onEnter += OnEnter;
                    enterExit.onExit += OnExit;
                    //保证第一级菜单的位置不错乱
                    menuObj.transform.SetParent(_dropDownObj.Value.transform);
                    menuObj.transform.localScale = Vector3.one;

                    // Records the group this entry sits in, since that whole group needs room for
                    // the arrow.
                    if (!childGreaterOne.Contains(blueTable[i][0]))
                        childGreaterOne.Add(blueTable[i][0]);
                }

                // A parent row comes earlier and has children, so its child list already exists
                // and the button nests under the parent button. Top-level rows go under the root.
                if (childMenu.ContainsKey(blueTable[i][0]))
                {
                    childMenu[blueTable[i][0]].Add(blueTable[i][3]);
                    menuObj.transform.SetParent(idObject[blueTable[i][0]].transform);
                    menuObj.transform.localScale = Vector3.one;
                }
                else
                {
                    menuObj.transform.SetParent(_dropDownObj.Value.transform);
                    menuObj.transform.localScale = Vector3.one;
                }

                // The template's first child holds the label.
                var main = menuObj.transform.GetChild(0).GetComponent<Text>();
                main.text = blueTable[i][1];

                if (!childWidthDict.ContainsKey(blueTable[i][0]))
                {
                    childWidthDict[blueTable[i][0]] = 0;
                }

                // Group width grows to the widest label times 1.4.
                if (childWidthDict[blueTable[i][0]] < main.preferredWidth * _rate1)
                {
                    childWidthDict[blueTable[i][0]] = main.preferredWidth * _rate1;
                }
            }

            for (int u = 0; u < childGreaterOne.Count; u++)
            {
                // Example: a group whose widest label is 60 px, with a 10 px arrow, becomes 60 ×
                // 1.4 + 10 × 2 = 104 px wide.
                childWidthDict[childGreaterOne[u]] += arrowWidth * _rate;
            }

            // Keys are collected first and widened afterwards, because setting a Dictionary entry
            // while enumerating its Keys throws.
            List<string> someKey = new List<string>();
            foreach (string key in childWidthDict.Keys)
            {
                if (childWidthDict[key] < childWidth)
                {
                    someKey.Add(key);
                }
            }
            for (int t = 0; t < someKey.Count; t++)
            {
                childWidthDict[someKey[t]] = childWidth;
            }

            var childWidthSum = new Dictionary<string, float>();
            // X offset of each group from its parent's center. The top level is offset by half its
            // own width. A child group is offset by half the parent's group width plus half its
            // own, so its left edge meets the parent's right edge. Example: parent group 120,
            // child group 80, offset 60 + 40 = 100.
            foreach (var widthKey in childWidthDict.Keys)
            {
                if (widthKey == string.Empty)
                {
                    childWidthSum[widthKey] = childWidthDict[widthKey] / 2f;
                }
                else
                {
                    childWidthSum[widthKey] = childWidthDict[menuParent[widthKey]] / 2f +
                                              childWidthDict[widthKey] / 2f;
                }
            }

            // Next free y for each group. The top level starts half a row below the root's center,
            // a child group starts level with its parent's center, and each placed row moves its
            // group down one row height. With a 30 px row, top-level centers are -15, -45, -75 and
            // a child group's are 0, -30.
            var ySum = new Dictionary<string, float>();
            ySum[string.Empty] = -childHeight / 2;
            foreach (var key in menuParent.Keys)
            {
                if (menuParent[key] == string.Empty)
                {
                    // Every button in a group takes the group's width, which is why a child offset
                    // uses the parent group's width.
                    idObject[key].GetComponent<RectTransform>().sizeDelta = new Vector2(childWidthDict[menuParent[key]], childHeight);
                    idObject[key].GetComponent<RectTransform>().anchoredPosition = new Vector2(childWidthSum[menuParent[key]],
                        ySum[string.Empty]);

                    if (menuParent.ContainsValue(key))
                    {
                        // Opens a y counter for this entry's own children.
                        ySum[key] = 0f;
                    }

                    ySum[string.Empty] -= childHeight;
                }
                else
                {
                    idObject[key].GetComponent<RectTransform>().sizeDelta = new Vector2(childWidthDict[menuParent[key]], childHeight);
                    idObject[key].GetComponent<RectTransform>().anchoredPosition =
                        new Vector2(childWidthSum[menuParent[key]], ySum[menuParent[key]]);
                    if (menuParent.ContainsValue(key))
                    {
                        ySum[key] = 0f;
                    }

                    ySum[menuParent[key]] -= childHeight;
                    // Submenu rows start hidden; OnEnter shows them.
                    idObject[key].SetActive(false);
                }
            }

            // Templates are hidden so only the clones appear.
            upArrowObj.SetActive(false);
            menuRoot.SetActive(false);

            var parsed = true;
            _acceptMouse = Motion_Compute.BoolConversion(para_array[3], ref parsed);
            // parsed comes back false when the text is not a valid bool.
            if (!parsed)
            {
                Debug.LogError("HIERARCHY_MENU|层级菜单 响应参数格式错误： " + para_array[3] + "，该变量转化成Bool出错！");
                return false;
            }

            return true;
        }

        public override void Active()
        {
            // When the bool state is true, the menu opens. With mouse-following on, its root moves
            // to the pointer's screen position.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
                if (_switch)
                {
                    _dropDownObj.Value.SetActive(true);
                    if (_acceptMouse)
                    {
                        _dropDownObj.Value.transform.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    }
                }
                else
                {
                    _dropDownObj.Value.SetActive(false);
                }
            }
        }

        private void Update()
        {
            // A left press while the pointer is outside the root closes the menu and passes false
            // to SetValue.
            if (Input.GetMouseButtonDown(0))
            {
                if (!_isIn)
                {
                    _dropDownObj.Value.SetActive(false);
                    SetValue(false);
                }
            }
        }

        private void SetAction(System.Action action)
        {
            // Actions are chained with +=, so every SetAction call adds one more handler to the
            // click.
            _customAction += action;
        }

        private void ActiveAction()
        {
            if (_customAction != null)
            {
                _customAction();
            }
        }

        private void SetBlueString(string value, string value1)
        {
            _blueString.Value = value;
            _blueString1.Value = value1;
        }

        /// <summary>
        /// Hovering an entry shows only its direct children; deeper levels open when their own
        /// parents are hovered.
        /// </summary>
        private void OnEnter(string id)
        {
            for (int i = 0; i < childMenu[id].Count; i++)
            {
                idObject[childMenu[id][i]].SetActive(true);
            }
        }

        /// <summary>
        /// After a leaf click, every open submenu above the leaf is closed, then the root is
        /// hidden.
        /// </summary>
        private void Disappear(string id)
        {
            ChildDisappear(id);
            _dropDownObj.Value.SetActive(false);
        }

        /// <summary>
        /// Hides all siblings of id (the children of its parent), then repeats for the parent,
        /// stopping at the top level. Example: clicking C in A &gt; B &gt; C hides B's children,
        /// then A's children, and stops at A.
        /// </summary>
        private void ChildDisappear(string id)
        {
            if (menuParent.ContainsKey(id))
            {
                if (menuParent[id] == string.Empty)
                {
                    return;
                }
                for (int i = 0; i < childMenu[menuParent[id]].Count; i++)
                {
                    if (childMenu.ContainsKey(menuParent[id]))
                    {
                        idObject[childMenu[menuParent[id]][i]].SetActive(false);
                    }
                }
                ChildDisappear(menuParent[id]);
            }
        }

        /// <summary>
        /// Hides only the direct children of the entry the pointer left.
        /// </summary>
        private void OnExit(string id)
        {
            for (int i = 0; i < childMenu[id].Count; i++)
            {
                idObject[childMenu[id][i]].SetActive(false);
            }
        }

        private void EnterMenu(string id)
        {
            _isIn = true;
        }

        private void ExitMenu(string id)
        {
            _isIn = false;
        }
    }
}
