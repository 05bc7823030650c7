/*
 * Builds a paged table editor on a Unity UI canvas. The constructor finds fixed scene objects by
 * full path and wires the buttons, scrollbar and popup menu to handlers. AddRow then clones a
 * template sheet per table and a template row per row, placing input fields on a fixed grid. Six
 * dictionaries keyed by table number hold parallel per-row lists, and every insert, delete, split
 * or table removal must keep them aligned and rename objects, because handlers parse table, row
 * and column back out of those names. Cell edits go to the data center, and most row actions are
 * reported through a callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Blueprint.Data;
using UnityEngine.UI;
using System;

namespace Blueprint.TEE { 
    public class TEETableDisplay{

        /// <summary>
        /// 节点状态，正常、自动、修改
        /// </summary>
        public enum ColorType
        {
            /// <summary>
            /// Normal keeps the template colour. Auto and Modified tint the row's fields and also
            /// mark the save button as unsaved.
            /// </summary>
            Normal,
            Auto,
            Modified
        }
        #region 变量声明

        private Color _normalColor = Color.white;
        /// <summary>
        /// _changedColor is used for modified cells and for the save button while changes are
        /// unsaved. _autoColor marks rows added with the Auto type or refreshed by UpdateRow.
        /// </summary>
        private Color _changedColor = new Color(0.996f, 0.514f, 0.298f, 1f);
        private Color _autoColor = new Color(1f,0.929f,0.369f,1f);

        /// <summary>
        /// _content is the scroll content that parents every sheet. Its sizeDelta is recomputed for
        /// whichever table is current.
        /// </summary>
        private Transform _content;


        /// <summary>
        /// These are scene templates cloned for each table and each row. Every sheet clone discards
        /// its own copy of Row1, because rows are built separately from _rowContent.
        /// </summary>
        private Transform _sheetContent;
        private Transform _rowContent;

        /// <summary>
        /// _sheetDic maps table number to sheet object. Each row-level dictionary holds, per table,
        /// a list indexed by row number minus START_ROW_INDEX, so position 0 is the first editable
        /// row. All five lists of one table must keep the same length and order.
        /// </summary>
        private Dictionary<int, Transform> _sheetDic = new Dictionary<int, Transform>();
        //UI节点，关系为表格号，行号列表UI，列号列表UI
        private Dictionary<int, List<List<Transform>>> _inputDic = new Dictionary<int, List<List<Transform>>>();
        private Dictionary<int, List<Transform>> _rowTransDic = new Dictionary<int, List<Transform>>();
        /// <summary>
        /// Records the ColorType each row was created with. UpdateSheet and the split methods use
        /// it to restore colours after renumbering.
        /// </summary>
        private Dictionary<int, List<ColorType>> _rowTransTypeDic = new Dictionary<int, List<ColorType>>();
        private Dictionary<int, List<Transform>> _editTransDic = new Dictionary<int, List<Transform>>();
        private Dictionary<int, List<Transform>> _indexTransDic = new Dictionary<int, List<Transform>>();

        private Transform _saveBtn;
        private Transform _loadBtn;
        private Text _tableNameText;
        private InputField _tableIndexInputField;

        private Transform _popupList;
        private Transform _verticalBar;

        /// <summary>
        /// The content is never made shorter than 452. When rows overflow, 230 extra is added below
        /// them. Example: 10 rows need 2 + 10*25 = 252, and 252 + 230 = 482 exceeds 452, so the
        /// content becomes 482 tall. 5 rows need 127 + 230 = 357, so the content stays 452.
        /// </summary>
        private float _contentHeight = 452f;
        private float _contentSave = 230f;
        
        /// <summary>
        /// Recomputed by VerticalScrollbarChanged as the scrollable overflow of the current table
        /// before DisplayContent reads it.
        /// </summary>
        private float _contentSliderArea = 452f;

        //设计区域的宽度
        private float _contentWidth = 977f;

        //设计行输入框垂直方向间距，从顶部向下开始算第一行
        private float _rowHeight = 25f;
        //设计显示配置表的每行。第一行设计区的起始坐标
        private float _rowStartY = -27f;
        //设计显示配置表的每行，第一列元素的x坐标位置
        private float _inputStartX = 110f;
        //设计显示配置表的每行，每个元素输入框的宽度
        private float _inputWidth = 90f;


        /// <summary>
        /// Shared by StrConnect, which empties it at the start of every call.
        /// </summary>
        private StringBuilder _strBuilder = new StringBuilder();
        //配置文件表的起始行标，从1开始计数
        private int START_TABLE_INDEX = 1;
        /// <summary>
        /// A row's list position is its row number minus START_ROW_INDEX. START_TABLE_INDEX is
        /// subtracted only when reading the data center's table name list. The constructor
        /// overwrites both defaults.
        /// </summary>
        private int START_ROW_INDEX = 2;
        //InputField的名字规则是 Input_表号_行号_列号，开始是Input_1_1_0，分别是，输入框、第一个表中，第一行，第一列（由于序号行和标题行无可修改项，所以行号从表配置文件最开始算起）
        private string _inputFieldPrefix = "Input";
        //连接符
        private string _connector = "_";

        //保存输入框的标题栏名字
        private Dictionary<string, List<string>> _titleDic = new Dictionary<string, List<string>>();

        /// <summary>
        /// One args object is reused for every callback. PopupButton overwrites its table and row
        /// fields, so receivers see the last row whose menu was used.
        /// </summary>
        private TEEDataCenterEventArgs _args = new TEEDataCenterEventArgs();

        //记录按下的表格号和行号
        private int _pressTable = 1;
        /// <summary>
        /// _pressTable and _pressRow are parsed from the edit button name in EditButtonEvent and
        /// consumed by PopupButton.
        /// </summary>
        private int _pressRow = 2;

        /// <summary>
        /// _currentTable is the only sheet left visible. _maxTableIndex is reset to the sheet count
        /// on each CreateNewSheet and DeleteTable and bounds the wrap-around in ButtonEvent.
        /// </summary>
        private int _currentTable = 1;
        private int _maxTableIndex = 1;

        /// <summary>
        /// _dataCenter receives every cell edit and supplies table names. The callback field below
        /// is static, so handlers added through SetterCallBack on any instance are shared.
        /// </summary>
        private Blueprint_TEE_DataCenter _dataCenter;

        //声明回调函数
        private static Action<string, TEEDataCenterEventArgs> _callBack;

        #endregion

        #region 初始化
        /// <summary>
        /// Stores the data center and both index offsets, then resolves each UI element by full
        /// hierarchy path and attaches its listener, logging an error when a path is not found. It
        /// also registers the six column titles under the key BLUE, and that list sets the column
        /// count of every sheet and row. This constructor must run before AddRow, which depends on
        /// the content, templates and scrollbar found here.
        /// </summary>
        public TEETableDisplay(Blueprint_TEE_DataCenter data_center,int start_table_index,int start_row_index)
        {
            _dataCenter = data_center;

            START_TABLE_INDEX = start_table_index;
            START_ROW_INDEX = start_row_index;

            //创建UUI舞台以及获取UI节点
            Blue_UGUIRoot.CreateUGUI("__BlueCanvas");


            //获取上一个表切换按钮
            var _lastTableBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.LastTable");
            if (_lastTableBtn == null)
            {
                TEEDebug.LogError("上一个表格按钮：__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.LastTable，该元素在场景中找不到，请检查！");
            }
            // The previous and next buttons both go through ButtonEvent, which cycles
            // _currentTable and calls TableLoad.
            _lastTableBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                ButtonEvent("上一个");
            });
            //获取下一个表切换按钮
            var _nextTableBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.NextTable");
            if (_nextTableBtn == null)
            {
                TEEDebug.LogError("下一个表格按钮：__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.NextTable，该元素在场景中找不到，请检查！");
            }
            _nextTableBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                ButtonEvent("下一个");
            });

            //获取保存按钮
            var _saveTableBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.SaveTable");
            if (_saveTableBtn == null)
            {
                TEEDebug.LogError("表格保存按钮：__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.SaveTable，该元素在场景中找不到，请检查！");
            }
            else
            {
                _saveBtn = _saveTableBtn.transform;
            }
            // _saveBtn is kept because ChangeSaveButton recolours it whenever rows become modified
            // or auto.
            _saveBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                ButtonEvent("保存");
            });

            //获取加载按钮
            var _loadTableBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.LoadTable");
            if (_loadTableBtn == null)
            {
                TEEDebug.LogError("表格加载按钮：__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.LoadTable，该元素在场景中找不到，请检查！");
            }
            else
            {
                _loadBtn = _loadTableBtn.transform;
            }
            _loadBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                ButtonEvent("加载");
            });

            //获取表格名字显示组件
            var _tableNameTextUi = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.CurrentTable");
            if (_tableNameTextUi == null)
            {
                TEEDebug.LogError("表格名字显示组件：__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.CurrentTable，该元素在场景中找不到，请检查！");
            }
            else
            {
                // _tableNameText is also rewritten by CreateNewSheet and TableLoad from the data
                // center's name list.
                _tableNameText = _tableNameTextUi.GetComponent<Text>();
            }

            //获取表格序号输入框
            var _tableIndex = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.BlueName");
            if (_tableIndex == null)
            {
                TEEDebug.LogError("表格序号显示组件：__BlueCanvas.TEEEditor.Duli.TableEditor.FunctionArea.BlueName，该元素在场景中找不到，请检查！");
            }
            else
            {
                // This field shows the number of the current table and is rewritten by TableLoad.
                _tableIndexInputField = _tableIndex.GetComponent<InputField>();
            }

            //获取显示区域Content
            var _contentObj = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content");
            if (_contentObj == null)
            {
                TEEDebug.LogError("表格内容显示区域Content：__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content，该元素在场景中找不到，请检查！");
            }
            else
            {
                _content = _contentObj.transform;
            }

            //获取显示区域中的Sheet节点初始Content
            var _contentDefaultSheetObj = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.example");
            if (_contentDefaultSheetObj == null)
            {
                TEEDebug.LogError("Sheet内容显示区域Content：__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.example，该元素在场景中找不到，请检查！");
            }
            else
            {
                // This sheet template includes the Title row with a Title1 field. CreateNewSheet
                // clones Title1 once per column.
                _sheetContent = _contentDefaultSheetObj.transform;
            }

            //获取显示区域中的Row节点初始Content
            var _contentDefaultRowObj = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.example.Row1");
            if (_contentDefaultRowObj == null)
            {
                TEEDebug.LogError("Row内容显示区域Content：__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.example.Row1，该元素在场景中找不到，请检查！");
            }
            else
            {
                // This row template must contain Edit, IndexBg/Index and Input1 children, which
                // CreateNewRow looks up by name.
                _rowContent = _contentDefaultRowObj.transform;
            }

            //获取PopupList弹出菜单
            var _popupListObj = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu");
            if (_popupListObj == null)
            {
                TEEDebug.LogError("Popup Window内容显示区域Content：__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu，该元素在场景中找不到，请检查！");
            }
            else
            {
                _popupList = _popupListObj.transform;
                //弹出菜单按钮 
                var _popupJumpBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu.Jump");
                // Each popup entry passes a fixed action string to PopupButton. The cancel string
                // matches no branch there, so cancel only hides the menu.
                _popupJumpBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PopupButton("跳转");
                });
                var _popupRemoveBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu.Remove");
                _popupRemoveBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PopupButton("删除行");
                });
                var _popupInsertBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu.Insert");
                _popupInsertBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PopupButton("添加行");
                });
                var _popupNewBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu.New");
                _popupNewBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PopupButton("分隔到新表");
                });
                var _popupLaterBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu.Later");
                _popupLaterBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PopupButton("分隔到下表");
                });
                var _popupCancelBtn = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ScrollRect.Content.PopupMenu.Cancel");
                _popupCancelBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PopupButton("取消");
                });

            }

            //获取内容控制垂直控制条
            var _verticalBarObj = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ContentVertical");
            if (_verticalBarObj == null)
            {
                TEEDebug.LogError("Content内容显示控制垂直Bar：__BlueCanvas.TEEEditor.Duli.TableEditor.ContentArea.ContentVertical，该元素在场景中找不到，请检查！");
            }
            else
            {
                _verticalBar = _verticalBarObj.transform;
                // Any scroll change recalculates which rows of the current table are active.
                _verticalBar.GetComponent<Scrollbar>().onValueChanged.AddListener((value) =>
                {
                    VerticalScrollbarChanged(value);
                });
            }            

            //保存输入框的标题栏名字
            _titleDic.Add("BLUE", new List<string>() { "A:本行描述", "B:行ID", "C:时间", "D:运动标识符", "E:总帧数或总时间", "F:运动帧信息" });
        }
        
        /// <summary>
        /// 设置回调函数，看数据表模块是否接受回调
        /// </summary>
        /// <param name="call_back"></param>
        public void SetterCallBack(Action<string, TEEDataCenterEventArgs> call_back)
        {
            // += adds to the static delegate, so registering the same handler twice makes each
            // report reach it twice.
            _callBack += call_back;
        }

        #endregion

        #region 添加删除子元素，包括行口Sheet和行号Row
        /// <summary>
        /// 创建每行元素
        /// </summary>
        /// <param name="table_index">表号</param>
        /// <param name="row_index">行号</param>
        /// <param name="row_data">行数据</param>
        public void AddRow(int table_index, int row_index, BlueTableRow row_data, ColorType type)
        {
            // The sheet is created the first time a table number appears, and the row is created
            // after it. Only Auto and Modified rows are tinted, which also flags the save button.
            if (!_sheetDic.ContainsKey(table_index))
            {
                CreateNewSheet(table_index);
            }
            CreateNewRow(table_index, row_index, row_data, type);
            if (type == ColorType.Auto || type == ColorType.Modified)
            {
                ChangeInputFieldColor(table_index, row_index, type);
            }
                        
            // The scrollbar is reset after every added row. When the value changes this fires
            // VerticalScrollbarChanged. At value 0, DisplayContent places its window at the full
            // overflow offset, which is the end of the list.
            _verticalBar.GetComponent<Scrollbar>().value = 0;
        }


        /// <summary>
        /// 创建一个新的表
        /// </summary>
        public void CreateNewSheet(int table_index)
        {
            // Clones the sheet template under _content at the origin, keeps its Title child and
            // builds one title field per column.
            var sheetIns = GameObject.Instantiate(_sheetContent);
            sheetIns.gameObject.SetActive(true);
            sheetIns.SetParent(_content);
            sheetIns.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            sheetIns.name = "Sheet" + _connector + table_index;
            // Add throws if the table number already has a sheet. The split methods shift higher
            // keys first to free this slot.
            _sheetDic.Add(table_index, sheetIns);
            // Because the maximum is simply the sheet count, previous and next reach every table
            // only if table numbers run from 1 up to the count.
            _maxTableIndex = _sheetDic.Count;

            var titleIns = sheetIns.Find("Title");
            titleIns.SetParent(sheetIns);
            titleIns.name ="Title" ;
            titleIns.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -2);

            //删除掉新建Sheet节点中的Row1节点
            GameObject.Destroy(sheetIns.Find("Row1").gameObject);
            //获取title第一个输入框，然后通过复制生成后续输入框，并向右排列
            var title1 = titleIns.Find("Title1");
            // Column 0 reuses the existing Title1 and later columns clone it. Columns step 95
            // units (90 width plus a 5 gap), so column 2 sits at 110 + 180 + 10 = 300.
            for (int i = 0; i < _titleDic["BLUE"].Count; i++)
            {
                Transform tempIns = null;
                if (i == 0)
                {
                    tempIns = title1;
                }
                else
                {
                    tempIns = GameObject.Instantiate(title1);
                }

                tempIns.SetParent(titleIns);
                tempIns.name = "Title" +  _connector + i;
                tempIns.GetComponent<RectTransform>().anchoredPosition = new Vector2(_inputStartX + i * _inputWidth + i * 5, -6);
                tempIns.GetComponent<InputField>().text = _titleDic["BLUE"][i];

            }

            // Runs before the current-table check, so the label shows the newest sheet's name even
            // if that sheet is then hidden. The name list must already have an entry at
            // table_index - START_TABLE_INDEX.
            _tableNameText.text = _dataCenter._tableNameList[table_index- START_TABLE_INDEX];
            // Non-current sheets are hidden and return early. Only the current table sets the
            // content width.
            if (table_index != _currentTable)
            {
                sheetIns.gameObject.SetActive(false);
                return;
            }

            #region 计算Content的宽度是否左右滚动

            ///计算标题行的宽度
            float currentWidth = _inputStartX + _titleDic["BLUE"].Count * _inputWidth + (_titleDic["BLUE"].Count - 1) * 5;
            ///获取content的宽度，并刷新大小

            var currentSizeDelta = _content.GetComponent<RectTransform>().sizeDelta;

            //如果该行已经撑满content则滚动显示
            if (currentWidth > _contentWidth)
            {
                // With six titles the needed width is 110 + 540 + 25 = 675, below 977, so the else
                // branch applies. When the titles are wider, the width delta set here is 977 minus
                // the needed width, which is negative.
                _content.GetComponent<RectTransform>().sizeDelta = new Vector2(_contentWidth - currentWidth, currentSizeDelta.y);
            }
            //如果未撑满则在原处显示
            else
            {
                _content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, currentSizeDelta.y);
            }
            #endregion
        }

        /// <summary>
        /// 创建新行
        /// </summary>
        public void CreateNewRow(int table_index,int row_index,BlueTableRow row_data, ColorType type)
        {
            // Rows are created inactive. DisplayContent later activates only those near the scroll
            // position.
            var rowIns = GameObject.Instantiate(_rowContent);
            rowIns.SetParent(_sheetDic[table_index]);
            // The vertical slot comes from the row number. With START_ROW_INDEX 2, row 5 lands at
            // -27 - 3*25 = -102.
            rowIns.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _rowStartY - (row_index - START_ROW_INDEX) * 25);
            rowIns.name = "Row" + _connector + row_index;
            rowIns.gameObject.SetActive(false);

            //编辑元素赋名字
            var editIns = rowIns.Find("Edit");
            editIns.name = StrConnect(new string[] { "Edit",_connector,table_index.ToString(),_connector,row_index.ToString()});
            // The listener reads editIns.name only when clicked. After UpdateSheet, a split or
            // DeleteTable renames the button, EditButtonEvent therefore parses the new table and
            // row.
            editIns.GetComponent<Button>().onClick.AddListener(() => { EditButtonEvent( editIns.name); });

            var tempIndex = rowIns.Find("IndexBg/Index");
            tempIndex.GetComponent<Text>().text = row_index.ToString();


            // A table's first row creates all five parallel lists together, which keeps their
            // counts equal.
            AddEmptyRowLists(table_index);

            // Inserting at the row's position pushes later rows back one place. List.Insert throws
            // if the position is past the current count, so a table's rows must arrive in
            // ascending order or be inserted within the existing range.
            _inputDic[table_index].Insert(row_index- START_ROW_INDEX, new List<Transform> { });
            _rowTransDic[table_index].Insert(row_index - START_ROW_INDEX, rowIns);
            _rowTransTypeDic[table_index].Insert(row_index - START_ROW_INDEX, type);
            _editTransDic[table_index].Insert(row_index - START_ROW_INDEX, editIns);
            _indexTransDic[table_index].Insert(row_index - START_ROW_INDEX, tempIndex);

            var input1 = rowIns.Find("Input1");

            tempIndex = input1;
            for (int i = 0; i < _titleDic["BLUE"].Count; i++)
            {
                Transform tempIns;

                if (i == 0)
                {
                    tempIns = input1;
                }
                else
                {
                    tempIns = GameObject.Instantiate(_rowContent.Find("Input1"));
                }

                tempIns.SetParent(rowIns);
                // Names follow Input_table_row_column, for example Input_1_5_2. InputFieldChanged
                // splits the name on the connector to find the cell again.
                tempIns.name = StrConnect(new string[] { _inputFieldPrefix, _connector, table_index.ToString(), _connector, row_index.ToString(), _connector, i.ToString() });
                tempIns.GetComponent<RectTransform>().anchoredPosition = new Vector2(_inputStartX + i * _inputWidth + i * 5, -6);
                if((_inputDic[table_index].Count + START_ROW_INDEX - 1) >= row_index)
                {
                    _inputDic[table_index][row_index- START_ROW_INDEX].Add(tempIns);
                }
                // Columns past row_data.Count keep the template's text. A null row_data leaves
                // every column that way.
                if (row_data != null && i < row_data.Count)
                {
                   tempIns.GetComponent<InputField>().text = row_data[i];
                }

                // The listener is attached only after the initial text is set, so filling a new
                // row does not fire InputFieldChanged. Later text changes do fire it, including
                // ones made by code. The name is read at call time, so renames are honoured.
                tempIns.GetComponent<InputField>().onValueChanged.AddListener((value) => {
                    InputFieldChanged(tempIns.name, value);
                });
            }

            #region 计算Content的高度是否上下滚动
            //只有当前Sheet才需要判定Height
            if (table_index == _currentTable)
            {
                ///计算标题行的Height
                float currentHeight = 2 + _rowHeight * (_inputDic[table_index].Count);
                ///获取content的Height，并刷新大小

                var currentSizeDelta = _content.GetComponent<RectTransform>().sizeDelta;

                //如果该行已经撑满content则滚动显示
                if (currentHeight + _contentSave > _contentHeight)
                {
                    _content.GetComponent<RectTransform>().sizeDelta = new Vector2(currentSizeDelta.x, currentHeight + _contentSave);
                }
                //如果未撑满则在原处显示
                else
                {
                    _content.GetComponent<RectTransform>().sizeDelta = new Vector2(currentSizeDelta.x, _contentHeight);
                }
            }
            #endregion
        }

        /// <summary>
        /// 更新行输入框的内容，不会创建新的行，只会更新字符串，UI以及颜色等属性
        /// </summary>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        /// <param name="row_data"></param>
        /// <param name="type"></param>
        public void UpdateRow(int table_index,int row_index,BlueTableRow row_data, ColorType type)
        {
            // Only rows that already exist are updated. Setting the text fires each field's
            // listener when the value changes, which tints the row Modified and forwards the value
            // to the data center. The row is then recoloured Auto. Fields beyond row_data.Count
            // keep their text.
            if (_inputDic.ContainsKey(table_index) && (_inputDic[table_index].Count + START_ROW_INDEX - 1) >= row_index)
            {
                for (int i = 0; i < _inputDic[table_index][row_index - START_ROW_INDEX].Count; i++)
                {
                    if (i < row_data.Count)
                    {
                        _inputDic[table_index][row_index - START_ROW_INDEX][i].GetComponent<InputField>().text = row_data[i];
                    }
                }
                ChangeInputFieldColor(table_index, row_index, ColorType.Auto);
            }
        }

        /// <summary>
        /// 更新Sheet中的子元素，索引会错位，按照Row循环更新整个Sheet下面的，其他Row元素的Name、RectAnchored
        /// </summary>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        public void UpdateSheet(int table_index, int row_index)
        {
            // Renumbers every row from row_index to the end after positions have shifted. Row,
            // field and edit names, vertical slot and index label are rebuilt from the list
            // position; with START_ROW_INDEX 2, position 3 becomes row 5. Rows outside the
            // START_ROW_INDEX to last-row range are ignored.
            if (_inputDic.ContainsKey(table_index) && (row_index >= START_ROW_INDEX) && row_index <= (_inputDic[table_index].Count + START_ROW_INDEX -1))
            {
                for (int i = row_index- START_ROW_INDEX; i < _inputDic[table_index].Count; i++)
                {
                     _rowTransDic[table_index][i].name = StrConnect(new string[] { "Row", _connector, (i + START_ROW_INDEX).ToString() });
                    // Uses the position directly, which matches CreateNewRow's (row -
                    // START_ROW_INDEX) * 25, so position 3 sits at -27 - 75 = -102.
                    _rowTransDic[table_index][i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _rowStartY - (i) * 25);

                    for (int j = 0; j < _inputDic[table_index][i].Count; j++)
                    {
                        _inputDic[table_index][i][j].name = StrConnect(new string[] { _inputFieldPrefix, _connector, table_index.ToString(), _connector, (i + START_ROW_INDEX).ToString(), _connector, j.ToString() });

                        // Column 1 is the row ID column in the title list. Rewriting it fires
                        // InputFieldChanged, which tints the row Modified and updates the data
                        // center.
                        if (j == 1)
                        {
                            _inputDic[table_index][i][j].GetComponent<InputField>().text = (i + START_ROW_INDEX).ToString();
                        }

                    }
                    // Rows recorded as Normal are reset afterwards, which undoes the Modified tint
                    // that the column 1 rewrite just applied. Auto and Modified rows keep that
                    // tint.
                    if (_rowTransTypeDic[table_index][i] == TEETableDisplay.ColorType.Normal)
                    {
                        ChangeInputFieldColor(table_index, i + START_ROW_INDEX, TEETableDisplay.ColorType.Normal);
                    }

                    _editTransDic[table_index][i].name = StrConnect(new string[] { "Edit", _connector, table_index.ToString(), _connector, (i + START_ROW_INDEX).ToString() });
                    _indexTransDic[table_index][i].GetComponent<Text>().text = (i + START_ROW_INDEX).ToString();
                }
            }
        }

        /// <summary>
        /// 插入新行（只在当前Sheet中）
        /// </summary>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        /// <returns></returns>
        public bool InsertRow(int table_index, int row_index)
        {
            // Adds a Modified row whose column 1 holds its own number, then renumbers the
            // following rows. Example with rows 2 to 6: inserting at 4 turns the old rows 4, 5 and
            // 6 into 5, 6 and 7. The blank template has seven entries, but only as many are used
            // as there are title columns.
            AddRow(table_index, row_index, new BlueTableRow(new string[] { "", row_index.ToString(), "", "", "", "", ""}), ColorType.Modified);
            UpdateSheet(table_index, row_index + 1);
            return true;
        }

        /// <summary>
        /// 删除行（只在当前Sheet中）
        /// </summary>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        /// <returns></returns>
        public bool RemoveRow(int table_index, int row_index)
        {
            // Rejects unknown tables and row numbers past the last row, returning false. Otherwise
            // it destroys the row object, which Unity completes at the end of the frame, and
            // removes the same position from all five lists before renumbering. Example with rows
            // 2 to 6: removing 4 turns the old rows 5 and 6 into 4 and 5.
            if (_inputDic.ContainsKey(table_index) && (_rowTransDic[table_index].Count + START_ROW_INDEX-1) >= row_index)
            {
                GameObject.Destroy(_rowTransDic[table_index][row_index - START_ROW_INDEX].gameObject);
                _rowTransDic[table_index].RemoveAt(row_index - START_ROW_INDEX);
                _rowTransTypeDic[table_index].RemoveAt(row_index - START_ROW_INDEX);
                _editTransDic[table_index].RemoveAt(row_index - START_ROW_INDEX);
                _indexTransDic[table_index].RemoveAt(row_index - START_ROW_INDEX);
                _inputDic[table_index].RemoveAt(row_index - START_ROW_INDEX);
                UpdateSheet(table_index, row_index);
                return true;
            }

            return false;   
        }

        /// <summary>
        /// Moves every row after row_index into a new table numbered table_index + 1, which is
        /// renumbered from START_ROW_INDEX. The source keeps rows up to and including row_index.
        /// Example with START_ROW_INDEX 2, rows 2 to 7 and row_index 4: positions 3 to 5 move and
        /// become rows 2 to 4 of the new table. Returns true even when the table is unknown.
        /// </summary>
        public bool DivideToNewTable(int table_index, int row_index)
        {
            if (_sheetDic.ContainsKey(table_index))
            {
                //重置索引
                List<int> tempSheetKeyList = new List<int>(_sheetDic.Keys);
                tempSheetKeyList.Sort();

                // Keys are walked from highest to lowest so each move to index + 1 lands on a key
                // that was just vacated. An ascending walk would collide with the next table's
                // existing key. All six dictionaries move together.
                for (int i = tempSheetKeyList.Count - 1; i >= 0; i--)
                {
                    int index = tempSheetKeyList[i];
                    if (index > table_index)
                    {
                        Transform tempSheet = _sheetDic[index];
                        _sheetDic.Add(index + 1, tempSheet);
                        _sheetDic.Remove(index);

                        List<Transform> tempRow = _rowTransDic[index];
                        _rowTransDic.Add(index + 1, tempRow);
                        _rowTransDic.Remove(index);

                        List<Transform> tempEdit = _editTransDic[index];
                        _editTransDic.Add(index + 1, tempEdit);
                        _editTransDic.Remove(index);

                        List<Transform> tempIndex = _indexTransDic[index];
                        _indexTransDic.Add(index + 1, tempIndex);
                        _indexTransDic.Remove(index);

                        List<List<Transform>> tempInput = _inputDic[index];
                        _inputDic.Add(index + 1, tempInput);
                        _inputDic.Remove(index);

                        List<ColorType> tempRowType = _rowTransTypeDic[index];
                        _rowTransTypeDic.Add(index + 1, tempRowType);
                        _rowTransTypeDic.Remove(index);

                        RenameTableObjects(index + 1);
                    }
                }

                //创建新的Sheet和更新元素
                CreateNewSheet(table_index + 1);
                AddEmptyRowLists(table_index + 1);
                // CreateNewSheet only registers the sheet, so each row-level dictionary gets an
                // empty list for the new key first. Rows are appended in their original order, and
                // each object is reparented under the new sheet.
                for (int i = row_index - START_ROW_INDEX + 1; i < _rowTransDic[table_index].Count; i++)
                {
                    _rowTransDic[table_index][i].SetParent(_sheetDic[table_index + 1]);
                    if (!_rowTransDic.ContainsKey(table_index + 1))
                    {
                        _rowTransDic.Add(table_index + 1, new List<Transform> { _rowTransDic[table_index][i] });
                    }
                    else
                    {
                        _rowTransDic[table_index + 1].Add(_rowTransDic[table_index][i]);
                    }

                    if (!_rowTransTypeDic.ContainsKey(table_index + 1))
                    {
                        _rowTransTypeDic.Add(table_index + 1, new List<ColorType> { _rowTransTypeDic[table_index][i] });
                    }
                    else
                    {
                        _rowTransTypeDic[table_index + 1].Add(_rowTransTypeDic[table_index][i]);
                    }

                    if (!_editTransDic.ContainsKey(table_index + 1))
                    {
                        _editTransDic.Add(table_index + 1, new List<Transform> { _editTransDic[table_index][i] });
                    }
                    else
                    {
                        _editTransDic[table_index + 1].Add(_editTransDic[table_index][i]);
                    }

                    if (!_indexTransDic.ContainsKey(table_index + 1))
                    {
                        _indexTransDic.Add(table_index + 1, new List<Transform> { _indexTransDic[table_index][i] });
                    }
                    else
                    {
                        _indexTransDic[table_index + 1].Add(_indexTransDic[table_index][i]);
                    }

                    if (!_inputDic.ContainsKey(table_index + 1))
                    {
                        _inputDic.Add(table_index + 1, new List<List<Transform>> { _inputDic[table_index][i] });
                    }
                    else
                    {
                        _inputDic[table_index + 1].Add(_inputDic[table_index][i]);
                    }
                }
                //保存跳转后的新表内部的节点名，更正新表内部的节点的名字以及位置
                for (int i = 0; i < _rowTransDic[table_index + 1].Count; i++)
                {
                    // Each row of the new table is renamed and repositioned from its list
                    // position, and column 1 is rewritten. The row's recorded colour is then
                    // reapplied, replacing the Modified tint caused by that rewrite.
                    _rowTransDic[table_index + 1][i].name = StrConnect(new string[] { "Row", _connector, (i + START_ROW_INDEX).ToString() });
                    _rowTransDic[table_index + 1][i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _rowStartY - i * 25);
                    for (int j = 0; j < _inputDic[table_index + 1][i].Count; j++)
                    {
                        _inputDic[table_index + 1][i][j].name = StrConnect(new string[] { _inputFieldPrefix, _connector, (table_index + 1).ToString(), _connector, (i + START_ROW_INDEX).ToString(), _connector, j.ToString() });

                        if (j == 1)
                        {
                            _inputDic[table_index + 1][i][j].GetComponent<InputField>().text = (i + START_ROW_INDEX).ToString();
                        }

                    }

                    _editTransDic[table_index + 1][i].name = StrConnect(new string[] { "Edit", _connector, (table_index + 1).ToString(), _connector, (i + START_ROW_INDEX).ToString() });
                    _indexTransDic[table_index + 1][i].GetComponent<Text>().text = (i + START_ROW_INDEX).ToString();
                    ChangeInputFieldColor(table_index + 1, i + START_ROW_INDEX, _rowTransTypeDic[table_index + 1][i]);
                }
                // The source lists are truncated only after the loops above have read them. The
                // number removed is the total minus (row position + 1), which leaves exactly the
                // rows up to row_index.
                _rowTransDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _rowTransDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _rowTransTypeDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _rowTransTypeDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _editTransDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _editTransDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _indexTransDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _indexTransDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _inputDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _inputDic[table_index].Count - (row_index - START_ROW_INDEX + 1));


                ///修正Content的大小
                float currentHeight = 2 + _rowHeight * _inputDic[table_index].Count;
                var contentNewSizeDelta = _content.GetComponent<RectTransform>().sizeDelta;

                //如果该行已经撑满content则滚动显示
                if (currentHeight + _contentSave > _contentHeight)
                {
                    _content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentNewSizeDelta.x, currentHeight + _contentSave);
                }
                //如果未撑满则在原处显示
                else
                {
                    _content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentNewSizeDelta.x, _contentHeight);
                }

                // The new sheet is forced hidden so the source table stays the one on screen, even
                // if its number equals _currentTable.
                _sheetDic[table_index + 1].gameObject.SetActive(false);
            }
            return true;
        }

        /// <summary>
        /// Moves the rows after row_index to the front of table table_index + 1, creating that
        /// table when it is missing, then renumbers all of its rows from START_ROW_INDEX. When it
        /// is missing, keys above table_index are first shifted up by one, highest first. Returns
        /// true even when the source table is unknown.
        /// </summary>
        public bool DivideToNextTable(int table_index, int row_index)
        {
            if (_sheetDic.ContainsKey(table_index))
            {
                //重置索引
                List<int> tempSheetKeyList = new List<int>(_sheetDic.Keys);
                tempSheetKeyList.Sort();

                for (int i = tempSheetKeyList.Count - 1; i >= 0; i--)
                {
                    int index = tempSheetKeyList[i];
                    if (index > table_index && !_sheetDic.ContainsKey(table_index + 1))
                    {
                        Transform tempSheet = _sheetDic[index];
                        _sheetDic.Add(index + 1, tempSheet);
                        _sheetDic.Remove(index);

                        List<Transform> tempRow = _rowTransDic[index];
                        _rowTransDic.Add(index + 1, tempRow);
                        _rowTransDic.Remove(index);

                        List<Transform> tempEdit = _editTransDic[index];
                        _editTransDic.Add(index + 1, tempEdit);
                        _editTransDic.Remove(index);

                        List<Transform> tempIndex = _indexTransDic[index];
                        _indexTransDic.Add(index + 1, tempIndex);
                        _indexTransDic.Remove(index);

                        List<List<Transform>> tempInput = _inputDic[index];
                        _inputDic.Add(index + 1, tempInput);
                        _inputDic.Remove(index);

                        List<ColorType> tempRowType = _rowTransTypeDic[index];
                        _rowTransTypeDic.Add(index + 1, tempRowType);
                        _rowTransTypeDic.Remove(index);


                    }
                }

                //如果下表不存在则创建，如果存在则直接更新
                if (!_sheetDic.ContainsKey(table_index + 1))
                {
                    CreateNewSheet(table_index + 1);
                    AddEmptyRowLists(table_index + 1);
                }

                // Rows are walked from the last one back to the split point, and each is inserted
                // at position 0 and as first sibling. This keeps the moved rows in order ahead of
                // the next table's existing rows. Example: moving rows 6 and 7 onto a table with
                // rows 2 and 3 gives 6, 7, 2, 3, which are renumbered 2 to 5.
                for (int i = _rowTransDic[table_index].Count - 1; i >= row_index - START_ROW_INDEX + 1; i--)
                {
                    _rowTransDic[table_index][i].SetParent(_sheetDic[table_index + 1]);
                    _rowTransDic[table_index][i].SetAsFirstSibling();

                    if (!_rowTransDic.ContainsKey(table_index + 1))
                    {
                        _rowTransDic.Add(table_index + 1, new List<Transform> { _rowTransDic[table_index][i] });
                    }
                    else
                    {
                        _rowTransDic[table_index + 1].Insert(0, _rowTransDic[table_index][i]);
                    }

                    if (!_rowTransTypeDic.ContainsKey(table_index + 1))
                    {
                        _rowTransTypeDic.Add(table_index + 1, new List<ColorType> { _rowTransTypeDic[table_index][i] });
                    }
                    else
                    {
                        _rowTransTypeDic[table_index + 1].Insert(0, _rowTransTypeDic[table_index][i]);
                    }

                    if (!_editTransDic.ContainsKey(table_index + 1))
                    {
                        _editTransDic.Add(table_index + 1, new List<Transform> { _editTransDic[table_index][i] });
                    }
                    else
                    {
                        _editTransDic[table_index + 1].Insert(0, _editTransDic[table_index][i]);
                    }

                    if (!_indexTransDic.ContainsKey(table_index + 1))
                    {
                        _indexTransDic.Add(table_index + 1, new List<Transform> { _indexTransDic[table_index][i] });
                    }
                    else
                    {
                        _indexTransDic[table_index + 1].Insert(0, _indexTransDic[table_index][i]);
                    }

                    if (!_inputDic.ContainsKey(table_index + 1))
                    {
                        _inputDic.Add(table_index + 1, new List<List<Transform>> { _inputDic[table_index][i] });
                    }
                    else
                    {
                        _inputDic[table_index + 1].Insert(0, _inputDic[table_index][i]);
                    }
                }
                //保存跳转后的新表内部的节点名，更正新表内部的节点的名字以及位置
                for (int i = 0; i < _rowTransDic[table_index + 1].Count; i++)
                {
                    // Every row in the next table is renamed, repositioned and recoloured from its
                    // recorded type, because both the moved rows and the existing rows changed
                    // position.
                    _rowTransDic[table_index + 1][i].name = StrConnect(new string[] { "Row", _connector, (i + START_ROW_INDEX).ToString() });
                    _rowTransDic[table_index + 1][i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _rowStartY - i * 25);
                    for (int j = 0; j < _inputDic[table_index + 1][i].Count; j++)
                    {
                        _inputDic[table_index + 1][i][j].name = StrConnect(new string[] { _inputFieldPrefix, _connector, (table_index + 1).ToString(), _connector, (i + START_ROW_INDEX).ToString(), _connector, j.ToString() });

                        if (j == 1)
                        {
                            _inputDic[table_index + 1][i][j].GetComponent<InputField>().text = (i + START_ROW_INDEX).ToString();
                        }

                    }

                    _editTransDic[table_index + 1][i].name = StrConnect(new string[] { "Edit", _connector, (table_index + 1).ToString(), _connector, (i + START_ROW_INDEX).ToString() });
                    _indexTransDic[table_index + 1][i].GetComponent<Text>().text = (i + START_ROW_INDEX).ToString();
                    ChangeInputFieldColor(table_index + 1, i + START_ROW_INDEX, _rowTransTypeDic[table_index + 1][i]);
                }
                // The source table keeps only its rows up to row_index. The moved entries were
                // copied above, so removing them here drops only the source's references.
                _rowTransDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _rowTransDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _rowTransTypeDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _rowTransTypeDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _editTransDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _editTransDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _indexTransDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _indexTransDic[table_index].Count - (row_index - START_ROW_INDEX + 1));
                _inputDic[table_index].RemoveRange(row_index - START_ROW_INDEX + 1, _inputDic[table_index].Count - (row_index - START_ROW_INDEX + 1));

                ///修正Content的大小
                float currentHeight = 2 + _rowHeight * _inputDic[table_index].Count;
                var contentNewSizeDelta = _content.GetComponent<RectTransform>().sizeDelta;
                //如果该行已经撑满content则滚动显示
                if (currentHeight + _contentSave > _contentHeight)
                {
                    _content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentNewSizeDelta.x, currentHeight + _contentSave);
                }
                //如果未撑满则在原处显示
                else
                {
                    _content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentNewSizeDelta.x, _contentHeight);
                }

                // The target sheet stays hidden and the source table remains on screen.
                _sheetDic[table_index + 1].gameObject.SetActive(false);
            }
            return true;
        }

        #endregion

        #region UUI中组件的响应回调,开关、编辑框（先修改弹窗到其他表，然后动态修改Content子元素层级，在调用接口维护数据中心数据）

        /// <summary>
        /// 开关响应
        /// </summary>
        public void ToggleEvent(string action_id, bool new_value)
        {

        }

        /// <summary>
        /// 编辑框响应
        /// </summary>
        /// <param name="input_name"></param>
        /// <param name="new_value"></param>
        public void InputFieldChanged(string input_name, string new_value)
        {
            // Parses Input_table_row_column, so names[0] is the prefix. Example: Input_2_7_3 gives
            // table 2, row 7, column 3. This runs for typed edits and for any text set by code
            // after the listener was attached.
            string[] names = input_name.Split(_connector[0]);

            int tableNumber = int.Parse(names[1]);
            int rowNumber = int.Parse(names[2]);
            int columNumber = int.Parse(names[3]);

            //输入框出现变化，将改行Input的颜色改为修改颜色
            ChangeInputFieldColor(tableNumber, rowNumber, ColorType.Modified);

            // Sends the new value to the data center with the same table, row and column numbers
            // parsed from the name.
            _dataCenter.UpdateTableRow(tableNumber, rowNumber, columNumber, new_value);


        }

        /// <summary>
        /// 当滚动条变化时，告诉界面需要调整哪些话是可见的
        /// </summary>
        /// <param name="value"></param>
        public void VerticalScrollbarChanged(float value)
        {           
            // This is the scrollable overflow of the current table: rows*25 + 2 + 230 - 452. With
            // 40 rows it is 780. With 5 rows it is -95, and DisplayContent then activates every
            // row.
            _contentSliderArea = _rowTransDic[_currentTable].Count * _rowHeight + 2 +_contentSave - _contentHeight;
            DisplayContent(_contentSliderArea, value, _currentTable, _rowHeight);
        }
        #endregion

        #region 响应内部接口调用,弹出菜单、界面按钮

        /// <summary>
        /// 计算哪些话应该隐藏或者显示
        /// </summary>
        /// <param name="zone_height"></param>
        /// <param name="slider_vale"></param>
        /// <param name="table_index"></param>
        /// <param name="row_height"></param>
        private void DisplayContent(float zone_height, float slider_vale, int table_index, float row_height)
        {
            // Converts the scrollbar value to an offset from the top: value 1 gives 0 and value 0
            // gives the whole overflow. Rows from 9 before to 7 after the visible span stay
            // active. Example with zone 780 and value 0.5: the offset is 390, so rows 390/25 - 9 =
            // 6 through 842/25 + 7 = 40 are active.
            float displayPosition = zone_height - (zone_height * slider_vale);
            int displayMinRowIndex = (int)(displayPosition / row_height) - 9;
            int displayMaxRowIndex = (int)((displayPosition + _contentHeight) / row_height) + 7;


            for (int i = 0; i < _rowTransDic[table_index].Count; i++)
            {
                // Active state is changed only when it differs from the wanted state, so rows
                // already in place are not toggled again.
                if( i< displayMinRowIndex || i > displayMaxRowIndex)
                {
                    if (_rowTransDic[table_index][i].gameObject.activeInHierarchy)
                    {
                        _rowTransDic[table_index][i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!_rowTransDic[table_index][i].gameObject.activeInHierarchy)
                    {
                        _rowTransDic[table_index][i].gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// 编辑按钮事件
        /// </summary>
        public void EditButtonEvent(string button_index)
        {
            // Parses Edit_table_row from the clicked button's current name and keeps the result
            // for PopupButton.
            string[] names = button_index.Split(_connector[0]);

            _pressTable = int.Parse(names[1]);
            _pressRow = int.Parse(names[2]);
            Debug.Log("表格号：" + _pressTable + "，行号：" + _pressRow);
            // Set as last sibling so the menu draws above every sheet. It is placed 25 units lower
            // per row; row 3 gives y = -18 - 50 = -68.
            _popupList.SetAsLastSibling();
            _popupList.GetComponent<RectTransform>().anchoredPosition =new Vector2(36, -18 - 25 * (_pressRow - 1));
            _popupList.gameObject.SetActive(true);
        }

        /// <summary>
        /// 操作菜单事件
        /// </summary>
        /// <param name="btn_event"></param>
        public void PopupButton(string btn_event)
        {
            // The remembered table and row are stamped into the shared args before anything is
            // reported.
            _args.TableIndex = _pressTable;
            _args.RowIndex = _pressRow;

            // Jump, delete row, add row and split to new table are only reported through the
            // callback, and this method makes no display change for them. Split to next table is
            // applied directly by DivideToNextTable and is not reported.
            if (btn_event == "跳转")
            {
                _callBack(btn_event, _args);
            }
            else if (btn_event == "删除行")
            {
                _callBack(btn_event, _args);
            }
            else if (btn_event == "添加行")
            {
                _callBack(btn_event, _args);
            }
            else if (btn_event == "分隔到新表")
            {
                _callBack(btn_event, _args);
            }
            else if (btn_event == "分隔到下表")
            {
                DivideToNextTable(_pressTable, _pressRow);
            }

            // The menu hides after every choice, including cancel.
            _popupList.gameObject.SetActive(false);
        }

        /// <summary>
        /// 其他所有按钮事件
        /// </summary>
        /// <param name="action_id"></param>
        public void ButtonEvent(string action_id)
        {
            // Save reports the shared args as PopupButton last left them, because their table and
            // row are not refreshed here.
            if(action_id == "保存")
            {
                _callBack(action_id,_args);
            }
            else if(action_id == "加载")
            {

            }
            else if (action_id == "添加行")
            {
                _args.TableIndex = 1;
                _args.RowIndex = 5;
                RemoveRow(1, 5);               
            }
            else if(action_id == "上一个")
            {
                // With only one table, previous and next do nothing.
                if(_maxTableIndex == 1)
                {
                    return;
                }

                int tmpTableIndex = _currentTable;

                // Previous wraps from table 1 to _maxTableIndex; with three tables, 1 goes to 3.
                // Next wraps from the last table back to 1.
                if (_currentTable == 1)
                {
                    _currentTable = _maxTableIndex;
                }
                else
                {
                    _currentTable--;
                }

                // TableLoad receives the old number so it can hide that sheet before showing the
                // new one.
                TableLoad(tmpTableIndex, _currentTable);
                
            }
            else if (action_id == "下一个")
            {
                if (_maxTableIndex == 1)
                {
                    return;
                }

                int tmpTableIndex = _currentTable;

                if (_currentTable == _maxTableIndex)
                {
                    _currentTable = 1;
                }
                else
                {
                    _currentTable++;
                }

                TableLoad(tmpTableIndex, _currentTable);
            }
        }
        #endregion

        #region  界面调整
        /// <summary>
        /// 改变输入框和保存按钮的按钮的颜色
        /// </summary>
        public void ChangeInputFieldColor(int table_index,int row_index, ColorType type)
        {
            // Colours every field of one row and ignores unknown tables and rows past the end.
            // Modified and Auto also set the save button to the unsaved colour. Normal leaves the
            // save button unchanged, and only ChangeSaveButton(false) restores it. The type
            // recorded in _rowTransTypeDic is not updated here.
            if (_inputDic.ContainsKey(table_index) && (_inputDic[table_index].Count + START_ROW_INDEX - 1) >= row_index)
            {
                for (int i = 0; i < _inputDic[table_index][row_index - START_ROW_INDEX].Count; i++)
                {
                    if(type == ColorType.Modified)
                    {
                        _inputDic[table_index][row_index - START_ROW_INDEX][i].GetComponent<Graphic>().color = _changedColor;
                        ChangeSaveButton(true);
                    }
                    else if(type == ColorType.Normal)
                    {
                        _inputDic[table_index][row_index - START_ROW_INDEX][i].GetComponent<Graphic>().color = _normalColor;                        
                    }
                    else if (type == ColorType.Auto)
                    {
                        _inputDic[table_index][row_index - START_ROW_INDEX][i].GetComponent<Graphic>().color = _autoColor;
                        ChangeSaveButton(true);
                    }
                }
            }
        }

        /// <summary>
        /// true gives the save button the changed colour and false gives it the normal colour.
        /// </summary>
        public void ChangeSaveButton(bool not_saved)
        {
            if (not_saved)
            {
                _saveBtn.GetComponent<Graphic>().color = _changedColor;
            }
            else
            {
                _saveBtn.GetComponent<Graphic>().color = _normalColor;
            }
        }

        public void ResetInputFiledColor()
        {

        }

        public void InsertNewLine(int table_index, int row_index)
        {

        }

        public void DeleteLine()
        {

        }

        public void SeparateSheet()
        {

        }


        public void Save()
        {
            
        }


        /// <summary>
        /// Hides the previous sheet and shows the target one, then updates the number field and
        /// name label. The content height is then fitted to the target's rows with the same rule
        /// CreateNewRow uses. DisplayContent then activates the target's rows near the current
        /// scrollbar value.
        /// </summary>
        public void TableLoad(int ori_table_index, int load_table_index)
        {
            _sheetDic[ori_table_index].gameObject.SetActive(false);
            _sheetDic[load_table_index].gameObject.SetActive(true);
            _tableIndexInputField.text = load_table_index.ToString();
            _tableNameText.text = _dataCenter._tableNameList[load_table_index - START_TABLE_INDEX];
            ///计算Content的高度
            float currentHeight = 2 + _rowHeight * _inputDic[load_table_index].Count;
            var contentNewSizeDelta = _content.GetComponent<RectTransform>().sizeDelta;

            //如果该行已经撑满content则滚动显示
            if (currentHeight + _contentSave > _contentHeight)
            {
                _content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentNewSizeDelta.x, currentHeight + _contentSave);
            }
            //如果未撑满则在原处显示
            else
            {
                _content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentNewSizeDelta.x, _contentHeight);
            }
            _contentSliderArea = _rowTransDic[load_table_index].Count * _rowHeight + 2 + _contentSave - _contentHeight;
            DisplayContent(_contentSliderArea, _verticalBar.GetComponent<Scrollbar>().value, load_table_index, _rowHeight);
        }

        /// <summary>
        /// Drops the table from all six dictionaries, then moves each higher table down one key,
        /// walking in ascending order so every target key has just been vacated. Example with
        /// tables 1 to 4: deleting 2 moves 3 to 2, then 4 to 3. The deleted sheet is destroyed, and
        /// the moved sheets, edit buttons and input fields are renamed to their new number.
        /// </summary>
        public void DeleteTable(int table_index)
        {
            Transform deletedSheet;
            if (_sheetDic.TryGetValue(table_index, out deletedSheet))
            {
                GameObject.Destroy(deletedSheet.gameObject);
            }
            _sheetDic.Remove(table_index);
            _maxTableIndex = _sheetDic.Count;
            _inputDic.Remove(table_index);
            _rowTransDic.Remove(table_index);
            _rowTransTypeDic.Remove(table_index);
            _editTransDic.Remove(table_index);
            _indexTransDic.Remove(table_index);

            //重置索引
            List<int> tempSheetKeyList = new List<int>(_sheetDic.Keys);
            tempSheetKeyList.Sort();

            for (int i = 0; i < tempSheetKeyList.Count; i++)
            {
                int index = tempSheetKeyList[i];
                if(index > table_index)
                {
                    int tempNewIndex = index - 1;
                    Transform tempSheet = _sheetDic[index];
                    _sheetDic.Remove(index);
                    _sheetDic.Add(tempNewIndex, tempSheet);

                    List<List<Transform>> tempInput = _inputDic[index];
                    _inputDic.Remove(index);
                    _inputDic.Add(tempNewIndex, tempInput);

                    List<Transform> tempRow = _rowTransDic[index];
                    _rowTransDic.Remove(index);
                    _rowTransDic.Add(tempNewIndex, tempRow);

                    List<ColorType> tempRowType = _rowTransTypeDic[index];
                    _rowTransTypeDic.Remove(index);
                    _rowTransTypeDic.Add(tempNewIndex, tempRowType);

                    List<Transform> tempEdit = _editTransDic[index];
                    _editTransDic.Remove(index);
                    _editTransDic.Add(tempNewIndex, tempEdit);

                    List<Transform> tempIndex = _indexTransDic[index];
                    _indexTransDic.Remove(index);
                    _indexTransDic.Add(tempNewIndex, tempIndex);

                    // The sheet, edit buttons and input fields are renamed for the new table number.
                    // EditButtonEvent and InputFieldChanged therefore report the shifted table.
                    RenameTableObjects(tempNewIndex);


                }
            }



        }

        /// <summary>
        /// UI刷新
        /// </summary>
        public void UpdateUGUI()
        {
            
        }

        #endregion

        #region 工具类
        // Names a table's sheet, edit buttons and input fields after its table number.
        private void RenameTableObjects(int table_index)
        {
            _sheetDic[table_index].name = "Sheet" + _connector + table_index;
            for (int j = 0; j < _rowTransDic[table_index].Count; j++)
            {
                _editTransDic[table_index][j].name = StrConnect(new string[] { "Edit", _connector, table_index.ToString(), _connector, (j + START_ROW_INDEX).ToString() });
                for (int k = 0; k < _inputDic[table_index][j].Count; k++)
                {
                    _inputDic[table_index][j][k].name = StrConnect(new string[] { _inputFieldPrefix, _connector, table_index.ToString(), _connector, (j + START_ROW_INDEX).ToString(), _connector, k.ToString() });
                }
            }
        }

        private void AddEmptyRowLists(int table_index)
        {
            if (!_inputDic.ContainsKey(table_index))
            {
                _inputDic.Add(table_index, new List<List<Transform>>());
                _rowTransDic.Add(table_index, new List<Transform>());
                _rowTransTypeDic.Add(table_index, new List<ColorType>());
                _editTransDic.Add(table_index, new List<Transform>());
                _indexTransDic.Add(table_index, new List<Transform>());
            }
        }

        //字符串连接
        public string StrConnect(params string[] string_array)
        {
            // Empties the shared builder, appends each piece in order and returns a new string.
            // The params signature accepts either one array or separate arguments.
            _strBuilder.Remove(0, _strBuilder.Length);
            for (int i = 0; i < string_array.Length; i++)
            {
                _strBuilder.Append(string_array[i]);
            }

            return _strBuilder.ToString();
        }
        #endregion

        public void Clear()
        {

        }

    }
}
