/*
 * Lists playback tables as rows in a scrolling panel, keeping each row's title, label and
 * transforms in three maps keyed by table index. The constructor finds the template row, the
 * content parent and the rename and delete dialogs by full path, and wires the dialog buttons to
 * ButtonEvent. Row buttons call EditButtonEvent, which reads the table index back from the
 * button's name and opens a dialog; confirming reports the change through the callbacks added with
 * SetterCallBack. AddTable, InsertTable and DeleteTable keep the indices contiguous by moving
 * later rows, renaming their objects, repositioning them and resizing the content area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.TEE
{
    /// <summary>
    /// TEE.播放表格控制类
    /// 实现功能：
    ///     1. 播放表格的基本标题显示以及编辑
    /// </summary>
    public class TEEPlayerDisplay
    {
        /// <summary>
        /// Template row copied by AddTable, and the parent the copies go under.
        /// </summary>
        private Transform _rowInstance = null;
        private Transform _rowContent = null;
        private Transform _renameWindow = null;
        private Transform _deleteWindow = null;
        private InputField _renameInputField = null;
        /// <summary>
        /// Invoked with "重命名表格" or "删除表格" and the shared _args when a dialog is confirmed.
        /// </summary>
        private Action<string, TEEDataCenterEventArgs> _callBack = null;
        /// <summary>
        /// 起始索引
        /// </summary>
        private int START_TABLE_INDEX = 1;
        /// <summary>
        /// 重命名窗口索引
        /// </summary>
        private int _renameTableID = 1;
        /// <summary>
        /// 删除窗口索引
        /// </summary>
        private int _deleteTableID = 1;
        /// <summary>
        /// 工厂参数
        /// </summary>
        private float _rowStartHeight = -27.0f;
        /// <summary>
        /// Row y is _rowStartHeight - _rowHeight * (index - START_TABLE_INDEX); with a start of 1,
        /// index 3 sits at -27 - 27.5 * 2 = -82.
        /// </summary>
        private float _rowHeight = 27.5f;
        /// <summary>
        /// Lowest height the content area is given, however few rows there are.
        /// </summary>
        private float _contentHeight = 136.5f;

        /// <summary>
        /// The three maps share the same table indices and are moved together; each _rowTransDic
        /// entry holds the row, its title text, rename button and delete button, in that order.
        /// </summary>
        private Dictionary<int, string> _titleInfoDic = new Dictionary<int, string>();
        private Dictionary<int, Text> _titleTextDic = new Dictionary<int, Text>();
        private Dictionary<int, Transform[]> _rowTransDic = new Dictionary<int, Transform[]>();

        /// <summary>
        /// One object is reused for every callback, so a listener that keeps it will see values
        /// written by later events.
        /// </summary>
        private TEEDataCenterEventArgs _args = new TEEDataCenterEventArgs();

        public TEEPlayerDisplay(Blueprint_TEE_DataCenter data_center, int start_table_index)
        {
            START_TABLE_INDEX = start_table_index;

            // The full paths below are looked up under the "__BlueCanvas" canvas after it is
            // indexed here; a missing one only logs an error and leaves its field null.
            Blue_UGUIRoot.CreateUGUI("__BlueCanvas");
            //播放控制板上的一些对象
            GameObject ins = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.ScrollRect.Content.example");
            if (ins == null) { TEEDebug.LogError("播放列表行example：__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.ScrollRect.Content.example，该元素在场景中找不到，请检查！"); }
            else { _rowInstance = ins.transform; }

            ins = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.ScrollRect.Content");
            if (ins == null) { TEEDebug.LogError("播放列表行Parent：__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.ScrollRect.Content，该元素在场景中找不到，请检查！"); }
            else { _rowContent = ins.transform; }

            //播放控制板的一些弹窗
            ins = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.RenameWindow");
            if (ins == null) { TEEDebug.LogError("播放列表重命名窗口：__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.RenameWindow，该元素在场景中找不到，请检查！"); }
            else { _renameWindow = ins.transform; }

            ins = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.DeleteWindow");
            if (ins == null) { TEEDebug.LogError("播放列表删除确认窗口：__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.DeleteWindow，该元素在场景中找不到，请检查！"); }
            else { _deleteWindow = ins.transform; }

            ins = Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.RenameWindow.Input");
            if (ins == null) { TEEDebug.LogError("播放列表重命名窗口InputField：__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.RenameWindow.Input，该元素在场景中找不到，请检查！"); }
            else { _renameInputField = ins.GetComponent<InputField>(); }

            //窗口回调
            Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.RenameWindow.Confirm").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonEvent("重命名确认");
            });
            Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.RenameWindow.Cancel").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonEvent("重命名取消");
            });
            Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.DeleteWindow.Confirm").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonEvent("删除确认");
            });
            Blue_UGUIRoot.GetUGUIGameObejctFullname("__BlueCanvas", "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.StepList.DeleteWindow.Cancel").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonEvent("删除取消");
            });
        }

        public void SetterCallBack(Action<string, TEEDataCenterEventArgs> call_back)
        {
            // Uses +=, so every callback passed in is kept and each one is invoked on confirm.
            _callBack += call_back;
        }

        public void EditButtonEvent(string action_id, string button_name)
        {
            if (action_id == "重命名表格")
            {
                // The six-letter prefix of the button name is stripped to recover the index, so
                // "Rename12" gives 12 and "Delete12" gives 12 as well.
                _renameTableID = int.Parse(button_name.Substring(6));
                string rename_pre = "";
                // Fills the input with the current title so it can be edited; an index without a
                // title gets an empty field.
                if (_titleInfoDic.ContainsKey(_renameTableID)) { rename_pre = _titleInfoDic[_renameTableID]; }
                _renameInputField.text = rename_pre;
                _renameWindow.gameObject.SetActive(true);
            }
            else if (action_id == "删除表格")
            {
                _deleteTableID = int.Parse(button_name.Substring(6));
                _deleteWindow.gameObject.SetActive(true);
            }
        }

        public void ButtonEvent(string action_id)
        {
            if (action_id == "重命名确认")
            {
                // A blank or whitespace-only name leaves the dialog open and changes nothing; a
                // non-blank name is stored untrimmed.
                if (_renameInputField.text.Trim() == "") { return; }
                _titleInfoDic[_renameTableID] = _renameInputField.text;
                _titleTextDic[_renameTableID].text = _renameInputField.text;
                _args.TableIndex = _renameTableID;
                _args.StringPara = _renameInputField.text;
                // The stored title and visible label are updated before listeners run, so they see
                // the new name already in place.
                _callBack("重命名表格", _args);
                _renameWindow.gameObject.SetActive(false);
            }
            else if (action_id == "重命名取消")
            {
                _renameWindow.gameObject.SetActive(false);
            }
            else if (action_id == "删除确认")
            {
                _args.TableIndex = _deleteTableID;
                // This branch only reports the index; rows are moved and maps updated in
                // DeleteTable.
                _callBack("删除表格", _args);
                _deleteWindow.gameObject.SetActive(false);
            }
            else if (action_id == "删除取消")
            {
                _deleteWindow.gameObject.SetActive(false);
            }
        }

        public void AddTable(int table_index, string title_info)
        {
            if (_titleInfoDic.ContainsKey(table_index) == false)
            {
                // An index already present keeps its stored title, though the new row below still
                // shows title_info.
                _titleInfoDic.Add(table_index, title_info);
            }

            Transform row_ins = GameObject.Instantiate(_rowInstance);
            // The copy is activated so the template itself can stay hidden.
            row_ins.gameObject.SetActive(true);
            row_ins.SetParent(_rowContent);
            // The row and its children are renamed with the index because button names carry the
            // index to EditButtonEvent.
            row_ins.name = "Row" + table_index;
            row_ins.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(-6.2f, _rowStartHeight - _rowHeight * (table_index - START_TABLE_INDEX));

            // Relies on the template's child names "Title1" with a child "Text", "Rename1" and
            // "Delete1".
            Transform title_ins = row_ins.Find("Title1").Find("Text");
            title_ins.name = "Title" + table_index;
            title_ins.GetComponent<Text>().text = title_info;
            if (_titleTextDic.ContainsKey(table_index) == false)
            {
                _titleTextDic.Add(table_index, title_ins.GetComponent<Text>());
            }

            Transform renameIns = row_ins.Find("Rename1");
            renameIns.name = "Rename" + table_index;
            renameIns.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // The name is read when the button is clicked, not when the listener is added, so
                // after InsertTable or DeleteTable renames the button the new index is reported.
                EditButtonEvent("重命名表格", renameIns.name);
            });

            Transform deleteIns = row_ins.Find("Delete1");
            deleteIns.name = "Delete" + table_index;
            deleteIns.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // Reads the rename button's name; because both names share the same six-letter
                // prefix length, the parsed index is the same as from the delete button.
                EditButtonEvent("删除表格", renameIns.name);
            });

            //排序标题
            List<int> player_table_list = new List<int>(_titleInfoDic.Keys);
            player_table_list.Sort();
            // Height comes from the largest index: for max index 6, |-27 - 27.5 * 6| = 192, which
            // exceeds 136.5, so the content becomes 202 tall; for max index 3 it is 109.5 and the
            // minimum of 136.5 is used.
            float content_height = System.Math.Abs(_rowStartHeight - _rowHeight * player_table_list[player_table_list.Count - 1]);
            Vector2 content_size = _rowContent.GetComponent<RectTransform>().sizeDelta;
            if (content_height > _contentHeight)
            {
                _rowContent.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(content_size.x, content_height + 10f);
            }
            else
            {
                _rowContent.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(content_size.x, _contentHeight);
            }

            // Only the first row created for an index is tracked, and only tracked rows are moved
            // by DeleteTable and InsertTable.
            if (_rowTransDic.ContainsKey(table_index) == false)
            {
                _rowTransDic.Add(table_index, new Transform[4]);
                _rowTransDic[table_index][0] = row_ins;
                _rowTransDic[table_index][1] = title_ins;
                _rowTransDic[table_index][2] = renameIns;
                _rowTransDic[table_index][3] = deleteIns;
            }
        }

        public void UpdateTable(int table_index, string title_info)
        {

        }

        /// <summary>
        /// 删除一个表格
        /// </summary>
        /// <param name="table_index">删除的表格索引</param>
        public void DeleteTable(int table_index)
        {
            // The entries for the index are removed from the three maps, and the tracked row
            // object is destroyed.
            _titleInfoDic.Remove(table_index);
            _titleTextDic.Remove(table_index);
            if (_rowTransDic.ContainsKey(table_index)) { GameObject.Destroy(_rowTransDic[table_index][0].gameObject); }
            _rowTransDic.Remove(table_index);
            //更新表格区域标题
            List<int> player_table_list = new List<int>(_titleInfoDic.Keys);
            player_table_list.Sort();
            // Ascending order means each target index has already been freed: deleting 2 from {1,
            // 2, 3, 4} moves 3 to 2 and then 4 to 3, with no duplicate-key error from Add.
            for (int i = 0; i < player_table_list.Count; i++)
            {
                if (player_table_list[i] > table_index)
                {
                    // new_index holds the new, lower index the entry moves to.
                    int new_index = player_table_list[i] - 1;
                    string moved_title = _titleInfoDic[player_table_list[i]];
                    _titleInfoDic.Remove(player_table_list[i]);
                    _titleInfoDic.Add(new_index, moved_title);
                    Text moved_label = _titleTextDic[player_table_list[i]];
                    _titleTextDic.Remove(player_table_list[i]);
                    _titleTextDic.Add(new_index, moved_label);
                    Transform[] row_ins = _rowTransDic[player_table_list[i]];
                    _rowTransDic.Remove(player_table_list[i]);
                    _rowTransDic.Add(new_index, row_ins);

                    // Renaming the objects keeps the click listeners reporting the row's new
                    // index.
                    _rowTransDic[new_index][0].name = "Row" + new_index;
                    _rowTransDic[new_index][1].name = "Title" + new_index;
                    _rowTransDic[new_index][2].name = "Rename" + new_index;
                    _rowTransDic[new_index][3].name = "Delete" + new_index;
                    _rowTransDic[new_index][0].GetComponent<RectTransform>().anchoredPosition =
                        new Vector2(-6.2f, _rowStartHeight - _rowHeight * (new_index - START_TABLE_INDEX));
                }
            }
            //重新设定表格大小
            int last_index = (player_table_list.Count > 0) ? player_table_list[player_table_list.Count - 1] : 0;
            if (last_index > table_index) { last_index = last_index - 1; }
            float content_height = (player_table_list.Count > 0) ? System.Math.Abs(_rowStartHeight - _rowHeight * last_index) : 0f;
            Vector2 content_size = _rowContent.GetComponent<RectTransform>().sizeDelta;
            if (content_height > _contentHeight)
            {
                _rowContent.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(content_size.x, content_height + 10f);
            }
            else
            {
                _rowContent.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(content_size.x, _contentHeight);
            }
        }

        public void InsertTable(int table_index, string title_info)
        {
            //更新表格区域标题
            List<int> player_table_list = new List<int>(_titleInfoDic.Keys);
            player_table_list.Sort();
            // Descending order frees each target first: inserting at 2 into {1, 2, 3} moves 3 to
            // 4, then 2 to 3, leaving 2 open for AddTable.
            for (int i = player_table_list.Count - 1; i >= 0; i--)
            {
                if (player_table_list[i] >= table_index)
                {
                    // new_index holds the new, higher index the entry moves to.
                    int new_index = player_table_list[i] + 1;
                    string moved_title = _titleInfoDic[player_table_list[i]];
                    _titleInfoDic.Remove(player_table_list[i]);
                    _titleInfoDic.Add(new_index, moved_title);
                    Text moved_label = _titleTextDic[player_table_list[i]];
                    _titleTextDic.Remove(player_table_list[i]);
                    _titleTextDic.Add(new_index, moved_label);
                    Transform[] row_ins = _rowTransDic[player_table_list[i]];
                    _rowTransDic.Remove(player_table_list[i]);
                    _rowTransDic.Add(new_index, row_ins);

                    _rowTransDic[new_index][0].name = "Row" + new_index;
                    _rowTransDic[new_index][1].name = "Title" + new_index;
                    _rowTransDic[new_index][2].name = "Rename" + new_index;
                    _rowTransDic[new_index][3].name = "Delete" + new_index;
                    _rowTransDic[new_index][0].GetComponent<RectTransform>().anchoredPosition =
                        new Vector2(-6.2f, _rowStartHeight - _rowHeight * (new_index - START_TABLE_INDEX));
                }
            }
            //插入
            AddTable(table_index, title_info);
        }
    }
}
