/*
 * Indexes every object under a named canvas by a short name and by a dotted full path, and lets
 * each instance show one key's objects per group while hiding that group's previous key.
 * CreateUGUI fills two static maps through TransRecursion, and the lookup methods and SetTextValue
 * read from them, trying the short name first and the full path second. An instance collects
 * objects per group and key through the AddElement overloads, then calls ElementSwitch to change
 * what is visible. The name-based AddElement overloads only find objects after CreateUGUI has run
 * for that canvas, and Clear empties both static maps so they can be rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.impl;

namespace Blueprint.TEE
{
    /// <summary>
    /// UGUI切换类版本2
    ///     1. 初始化：根据Canvas ID记录该Canvas下的所有子节点；
    ///     2. 加入切换器集合：将需要切换的UGUI元素加入Group，Group可以是面板元素分组，或者其他的UGUI布局；
    ///     3. Group间切换：由一个Key切换到另一个Key需要调用ElementSwitch，隐藏上一个Key的元素并显示这一个Key的元素。
    /// </summary>
    public class Blue_UGUISwitch
    {
        #region 静态部分：记录Canvas下的所有子节点
        /// <summary>
        /// Canvas id to a map from dotted path, such as "MyCanvas.Panel.Button", to its object; the
        /// canvas object itself is never entered.
        /// </summary>
        private static Dictionary<string, Dictionary<string, GameObject>> _canvasFullname = new Dictionary<string, Dictionary<string, GameObject>>();
        /// <summary>
        /// Canvas id to a map from an object's own name to the first object found with that name in
        /// depth-first child order.
        /// </summary>
        private static Dictionary<string, Dictionary<string, GameObject>> _cavasSingeName = new Dictionary<string, Dictionary<string, GameObject>>();

        /// <summary>
        /// Runs once, before the first use of the class, and registers Clear with BlueprintReset so
        /// the static maps can be emptied through it.
        /// </summary>
        static Blue_UGUISwitch()
        {
            BlueprintReset.AddContinuous(Clear);
        }

        /// <summary>
        /// 创建Canvas下所有子节点
        /// </summary>
        /// <param name="canvas_id">画布ID</param>
        public static void CreateUGUI(string canvas_id)
        {
            // An id that is already indexed is never rebuilt, so objects added under the canvas
            // later stay unknown until Clear runs.
            if (_canvasFullname.ContainsKey(canvas_id) == true) { return; }
            GameObject canvas_ins = GameObjectTools.FindGameObject(canvas_id);
            // When no object is found, or it has no Canvas component, no entry is made and every
            // lookup for this id returns null.
            if (canvas_ins == null) { return; }
            Canvas canvas = canvas_ins.GetComponent<Canvas>();
            if (canvas == null) { return; }
            _canvasFullname.Add(canvas_id, new Dictionary<string, GameObject>());
            _cavasSingeName.Add(canvas_id, new Dictionary<string, GameObject>());
            if (canvas_ins.transform.childCount > 0)
            {
                foreach (Transform single in canvas_ins.transform)
                {
                    // Each top-level child starts with the prefix "canvasId.", so a child "Panel"
                    // gets the full name "canvasId.Panel".
                    TransRecursion(canvas_id, single, canvas_id + ".");
                }
            }
        }

        /// <summary>
        /// 在Transform树中递归
        /// </summary>
        /// <param name="canvas_id">画布ID</param>
        /// <param name="trans">当前访问的Transform</param>
        /// <param name="prefix">前缀ID</param>
        private static void TransRecursion(string canvas_id, Transform trans, string prefix)
        {
            // Builds the path by joining parent names with dots, so "Canvas.Panel" plus the child
            // "Button" becomes "Canvas.Panel.Button".
            string this_fullname = prefix + trans.name;
            // Siblings with the same name produce the same full path, and only the first of them
            // is kept.
            if (_canvasFullname[canvas_id].ContainsKey(this_fullname) == false)
            {
                _canvasFullname[canvas_id].Add(this_fullname, trans.gameObject);
            }
            // The short-name map keeps the first match in depth-first order, so a deeper or later
            // object with a repeated name can only be reached by its full path.
            if (_cavasSingeName[canvas_id].ContainsKey(trans.name) == false)
            {
                _cavasSingeName[canvas_id].Add(trans.name, trans.gameObject);
            }
            if (trans.childCount > 0)
            {
                foreach (Transform single in trans)
                {
                    // The trailing dot added here is the separator between this object's path and
                    // its child's name.
                    TransRecursion(canvas_id, single, this_fullname + ".");
                }
            }
        }

        /// <summary>
        /// 根据UGUI的名称寻找唯一的GameObejct，此UGUI位于指定的画布中
        /// </summary>
        /// <param name="single_name">UGUI名称：指定UGUI的名称</param>
        /// <returns>在范围内寻找，没找到返回null</returns>
        public static GameObject GetUGUIGameObejctSingleName(string canvas_name, string single_name)
        {
            // Returns null both when the canvas was never indexed and when the name is absent from
            // it.
            if (_cavasSingeName.ContainsKey(canvas_name))
            {
                if (_cavasSingeName[canvas_name].ContainsKey(single_name))
                {
                    return _cavasSingeName[canvas_name][single_name];
                }
                else { return null; }
            }
            else { return null; }
        }

        /// <summary>
        /// 根据UGUI的全局名称寻找唯一的GameObejct，此UGUI位于指定的画布中
        /// </summary>
        /// <param name="full_name">UGUI全局名称：指定UGUI的全局名称</param>
        /// <returns>在范围内寻找，没找到返回null</returns>
        public static GameObject GetUGUIGameObejctFullname(string canvas_name, string full_name)
        {
            if (_canvasFullname.ContainsKey(canvas_name))
            {
                if (_canvasFullname[canvas_name].ContainsKey(full_name))
                {
                    return _canvasFullname[canvas_name][full_name];
                }
                else { return null; }
            }
            else { return null; }
        }

        /// <summary>
        /// 根据UGUI的名称从某个画布中寻找GameObject：先单名，后全称
        /// </summary>
        /// <param name="ugui_name">UGUI全局名称</param>
        /// <returns></returns>
        public static GameObject GetUGUIGameObject(string canvas_name, string ugui_name)
        {
            GameObject ugui_element = GetUGUIGameObejctSingleName(canvas_name, ugui_name);
            // The short name wins: if an object is really named "A.B", it is returned even when a
            // path "A.B" also exists.
            return (ugui_element == null) ? GetUGUIGameObejctFullname(canvas_name, ugui_name) : ugui_element;
        }
        #endregion
        #region 切换器实例的功能
        /// <summary>
        /// UGUI切换类：UGUIGroup，ElementKey，GameObejct
        /// </summary>
        private Dictionary<string, Dictionary<string, List<GameObject>>> _UGUIElementDic =
            new Dictionary<string, Dictionary<string, List<GameObject>>>();
        /// <summary>
        /// 组对应的上一次key：初始化隐藏第一个
        /// </summary>
        private Dictionary<string, string> _lastKeyDic = new Dictionary<string, string>();
        /// <summary>
        /// Working values for ElementSwitch, reset by ClearCase.
        /// </summary>
        private string _lastKey = "";
        private string _lastGroup = "";
        /// <summary>
        /// 加入切换器集合
        /// </summary>
        /// <param name="group_id">合法性【-根据业务逻辑定义Group-】</param>
        /// <param name="key">合法性【-根据业务逻辑定义Key 和 切换器的初始值-】</param>
        /// <param name="ugui_element">合法性【使用具体GameObject的直接引用或公共API】</param>
        public void AddElement(string group_id, string key, GameObject ugui_element)
        {
            // A null object is ignored, so the group and its starting key are not created either.
            if (ugui_element == null) { return; }
            if (_UGUIElementDic.ContainsKey(group_id) == false)
            {
                _UGUIElementDic.Add(group_id, new Dictionary<string, List<GameObject>>());
                if (_lastKeyDic.ContainsKey(group_id) == false) { _lastKeyDic.Add(group_id, key); }
            }
            if (_UGUIElementDic[group_id].ContainsKey(key) == true)
            {
                // The same object added twice under one key is stored only once.
                if (_UGUIElementDic[group_id][key].Contains(ugui_element) == false)
                {
                    _UGUIElementDic[group_id][key].Add(ugui_element);
                }
            }
            else
            {
                _UGUIElementDic[group_id].Add(key, new List<GameObject> { ugui_element});
            }
        }

        /// <summary>
        /// 加入切换器集合
        /// </summary>
        /// <param name="group_id">合法性【-根据业务逻辑定义Group-】</param>
        /// <param name="key">合法性【-根据业务逻辑定义Key 和 切换器的初始值-】</param>
        /// <param name="ugui_elements">合法性【使用具体GameObject的直接引用或公共API】</param>
        public void AddElement(string group_id, string key, List<GameObject> ugui_elements)
        {
            // An empty list returns before the group exists, so it does not set the group's
            // starting key.
            if (ugui_elements.Count == 0) { return; }
            if (_UGUIElementDic.ContainsKey(group_id) == false)
            {
                _UGUIElementDic.Add(group_id, new Dictionary<string, List<GameObject>>());
                if (_lastKeyDic.ContainsKey(group_id) == false) { _lastKeyDic.Add(group_id, key); }
            }
            if (_UGUIElementDic[group_id].ContainsKey(key) == true)
            {
                // For a key that already exists, objects are merged one by one, skipping nulls and
                // objects already present.
                for (int i = 0; i < ugui_elements.Count; i++)
                {
                    if (ugui_elements[i] != null)
                    {
                        if (_UGUIElementDic[group_id][key].Contains(ugui_elements[i]) == false)
                        {
                            _UGUIElementDic[group_id][key].Add(ugui_elements[i]);
                        }
                    }
                }
            }
            else
            {
                _UGUIElementDic[group_id].Add(key, new List<GameObject>());
                // A new key takes the list as given, nulls and repeats included; SetActive later
                // skips the nulls.
                _UGUIElementDic[group_id][key].AddRange(ugui_elements);
            }
        }

        /// <summary>
        /// 根据UGUI的名称从某个画布中寻找GameObject，加入到切换器集合中
        /// 如果未能成功寻找则输出警告，不加入该UGUI元素
        /// </summary>
        /// <param name="group_id">合法性【-根据业务逻辑定义Group-】</param>
        /// <param name="key">合法性【-根据业务逻辑定义Key 和 切换器的初始值-】</param>
        /// <param name="canvas_name">合法性【画布实际名称不对，输出警告】</param>
        /// <param name="ugui_name">合法性【-不在指定的画布中-】</param>
        public void AddElement(string group_id, string key, string canvas_name, string ugui_name)
        {
            // Depends on CreateUGUI having indexed this canvas already; otherwise every lookup
            // returns null and only a warning is logged.
            GameObject ugui_element = Blue_UGUISwitch.GetUGUIGameObject(canvas_name, ugui_name);
            if (ugui_element == null)
            {
                TEEDebug.LogWarning("Canvas ID：" + canvas_name + "，UGUI元素名：" + ugui_name + "，该UGUI元素在场景中无法找到，UGUI切换将不会成功！");
            }
            else
            {
                AddElement(group_id, key, ugui_element);
            }
        }

        /// <summary>
        /// 根据UGUI的名称从某个画布中寻找GameObject，加入到切换器集合中
        /// 如果未能成功寻找则输出警告，不加入该UGUI元素
        /// </summary>
        /// <param name="group_id">合法性【-根据业务逻辑定义Group-】</param>
        /// <param name="key">合法性【-根据业务逻辑定义Key 和 切换器的初始值-】</param>
        /// <param name="canvas_name">合法性【画布实际名称不对，输出警告】</param>
        /// <param name="ugui_names">合法性【-不在指定的画布中-】</param>
        public void AddElement(string group_id, string key, string canvas_name, List<string> ugui_names)
        {
            if (ugui_names.Count == 0) { return; }
            List<GameObject> ugui_elements = new List<GameObject>();
            for (int i = 0; i < ugui_names.Count; i++)
            {
                GameObject ugui_element = Blue_UGUISwitch.GetUGUIGameObject(canvas_name, ugui_names[i]);
                if (ugui_element == null)
                {
                    TEEDebug.LogWarning("Canvas ID：" + canvas_name + "，UGUI元素名：" + ugui_names[i] + "，该UGUI元素在场景中无法找到，UGUI切换将不会成功！");
                }
                else { ugui_elements.Add(ugui_element); }
            }
            // Names that were not found are left out; if none are found, the empty list makes the
            // call below return without creating anything.
            AddElement(group_id, key, ugui_elements);
        }
        
        /// <summary>
        /// 从上一个Key切换至这一个Key
        /// </summary>
        /// <param name="group_id">合法性【-根据业务逻辑定义Group-】</param>
        /// <param name="key">合法性【-根据业务逻辑定义Key 和 切换器的初始值-】</param>
        public void ElementSwitch(string group_id, string key)
        {
            // Reads the group's current key so that its objects can be hidden; a group seen for
            // the first time is recorded with an empty key and nothing is hidden.
            if (_lastKeyDic.ContainsKey(group_id))
            {
                _lastGroup = group_id;
                _lastKey = _lastKeyDic[group_id];
            }
            else
            {
                _lastGroup = ""; _lastKey = "";
                _lastKeyDic.Add(group_id, "");
            }
            if (_UGUIElementDic.ContainsKey(_lastGroup))
            {
                if (_UGUIElementDic[_lastGroup].ContainsKey(_lastKey))
                {
                    // Only the previous key of this same group is hidden; objects of other groups
                    // keep their state.
                    SetActive(false, _UGUIElementDic[_lastGroup][_lastKey]);
                }
            }
            _lastGroup = group_id;
            _lastKey = key;
            // The new key is recorded even when it has no objects, so a later switch will not
            // re-show the objects hidden here.
            _lastKeyDic[group_id] = key;
            if (_UGUIElementDic.ContainsKey(_lastGroup))
            {
                if (_UGUIElementDic[_lastGroup].ContainsKey(_lastKey))
                {
                    // Hiding comes before showing, so switching to the key already shown leaves
                    // its objects active.
                    SetActive(true, _UGUIElementDic[_lastGroup][_lastKey]);
                }
            }
        }

        /// <summary>
        /// 从上一个Key切换至这一个Key
        /// 将切换前首个元素的AnchoredPosition赋给切换后的首个元素
        /// </summary>
        /// <param name="group_id">合法性【-根据业务逻辑定义Group-】</param>
        /// <param name="key">合法性【-根据业务逻辑定义Key 和 切换器的初始值-】</param>
        /// <param name="recorder_pos">是否记录位置</param>
        public void ElementSwitch(string group_id, string key, bool recorder_pos)
        {
            if (_lastKeyDic.ContainsKey(group_id))
            {
                _lastGroup = group_id;
                _lastKey = _lastKeyDic[group_id];
            }
            else
            {
                _lastGroup = ""; _lastKey = "";
                _lastKeyDic.Add(group_id, "");
            }
            // The position is copied only when recorder_pos is set and a previous key's objects were
            // actually hidden; otherwise postion_state stays false and the new objects keep their own
            // positions.
            Vector2 anchored_pos = Vector2.zero;
            bool postion_state = false;
            if (_UGUIElementDic.ContainsKey(_lastGroup))
            {
                if (_UGUIElementDic[_lastGroup].ContainsKey(_lastKey))
                {
                    SetActive(false, _UGUIElementDic[_lastGroup][_lastKey]);
                    postion_state = recorder_pos && _UGUIElementDic[_lastGroup][_lastKey][0] != null;
                    // Index 0 exists because stored lists are never empty; this line needs that
                    // first object to have a RectTransform.
                    if (postion_state) { anchored_pos = _UGUIElementDic[_lastGroup][_lastKey][0].GetComponent<RectTransform>().anchoredPosition; }
                }
            }
            _lastGroup = group_id;
            _lastKey = key;
            _lastKeyDic[group_id] = key;
            if (_UGUIElementDic.ContainsKey(_lastGroup))
            {
                if (_UGUIElementDic[_lastGroup].ContainsKey(_lastKey))
                {
                    SetActive(true, _UGUIElementDic[_lastGroup][_lastKey]);
                    if (postion_state)
                    {
                        // For example, an old first object at (120, -40) places the new first
                        // object at (120, -40); the other objects in the list do not move.
                        _UGUIElementDic[_lastGroup][_lastKey][0].GetComponent<RectTransform>().anchoredPosition = anchored_pos;
                    }
                }
            }
        }

        /// <summary>
        /// 设定一个元素组活跃状态
        /// </summary>
        /// <param name="is_active">要设定的状态</param>
        /// <param name="elements">要设定活跃的元素列表</param>
        private void SetActive(bool is_active, List<GameObject> elements)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                // Unity's overloaded equality makes a destroyed object equal to null, so destroyed
                // entries are skipped instead of raising an error.
                if (elements[i] != null)
                {
                    elements[i].SetActive(is_active);
                }
            }
        }
        #endregion
        #region 切换器集合的功能
        /// <summary>
        /// 根据ID设置该Canvas子节点获得Text，设置它的text值
        /// </summary>
        /// <param name="text_id">Text元素的名称</param>
        /// <param name="text_value">Text.text</param>
        public static void SetTextValue(string canvas_id, string text_id, string text_value)
        {
            // The short-name match is used only if it has a Text component; if not, the full-path
            // map is tried for the same id.
            if (_cavasSingeName.ContainsKey(canvas_id) && _cavasSingeName[canvas_id].ContainsKey(text_id))
            {
                Text text = _cavasSingeName[canvas_id][text_id].GetComponent<Text>();
                if (text != null)
                {
                    text.text = text_value;
                    return;
                }
            }
            if (_canvasFullname.ContainsKey(canvas_id) && _canvasFullname[canvas_id].ContainsKey(text_id))
            {
                Text text = _canvasFullname[canvas_id][text_id].GetComponent<Text>();
                if (text != null)
                {
                    text.text = text_value;
                }
            }
        }

        /// <summary>
        /// 场景清除功能：清除所有静态变量
        /// </summary>
        public static void Clear()
        {
            // Once empty, CreateUGUI no longer finds the id and will index the canvas again when
            // called.
            _canvasFullname.Clear();
            _cavasSingeName.Clear();
        }

        /// <summary>
        /// 清除一个实例的变量
        /// </summary>
        public void ClearCase()
        {
            // Removes this instance's groups and objects but does not change their active states,
            // so whatever is shown stays shown.
            _UGUIElementDic.Clear();
            _lastKeyDic.Clear();
            _lastKey = "";
            _lastGroup = "";
        }
        #endregion
    }
}
