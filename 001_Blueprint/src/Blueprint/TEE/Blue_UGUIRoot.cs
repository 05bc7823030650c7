/*
 * Shows and hides groups of UI objects by key, and finds objects under a canvas by name. Instance
 * methods keep a key-to-list table of objects and remember the key shown last, so each
 * ElementSwitch hides the previous group before showing the next. Static methods share one index
 * across the whole program. CreateUGUI walks a canvas once and records every descendant by bare
 * name and by dotted path. The getters and SetTextValue read only that index. Clear resets the
 * instance groups but leaves the static index as it is.
 */
using Blueprint.framework.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;










namespace Blueprint.TEE
{
    public class Blue_UGUIRoot
    {
        /// <summary>
        /// Each key names a group. A list is free of duplicates only when it is filled through the
        /// checked branches of AddElement.
        /// </summary>
        private Dictionary<string, List<GameObject>> _UGUIElementDic = new Dictionary<string, List<GameObject>>();
        /// <summary>
        /// Key of the group shown by the last switch; the next ElementSwitch hides this group
        /// first.
        /// </summary>
        private string _lastKey = "";

        public Blue_UGUIRoot()
        {

        }

        /// <summary>
        /// 一个key对应一个GameObject元素，Key值事先一定要声明好，便于GameObject在切换画面时大体量的切换
        /// </summary>
        public void AddElement(string key, GameObject ugui_element)
        {
            // A null object is ignored rather than stored.
            if (ugui_element == null)
            {
                return;
            }

            if (_UGUIElementDic.ContainsKey(key))
            {
                if (!_UGUIElementDic[key].Contains(ugui_element))
                {
                    _UGUIElementDic[key].Add(ugui_element);
                }
            }
            else
            {
                _UGUIElementDic.Add(key, new List<GameObject>() { ugui_element });
            }
        }

        /// <summary>
        /// 一个key对应多个GameObject元素，Key值事先一定要声明好，便于GameObject在切换画面时大体量的切换
        /// </summary>
        public void AddElement(string key, List<GameObject> ugui_elements)
        {
            // An existing key gets only the items it lacks. A new key takes the whole list as
            // given, including duplicates and nulls. Example: adding [x, y] and then [y, z] under
            // "A" leaves x, y, z.
            if (_UGUIElementDic.ContainsKey(key))
            {
                for (int i = 0; i < ugui_elements.Count; i++)
                {
                    if (!_UGUIElementDic[key].Contains(ugui_elements[i]))
                    {
                        _UGUIElementDic[key].Add(ugui_elements[i]);
                    }
                }
            }
            else
            {
                _UGUIElementDic.Add(key, new List<GameObject>());
                _UGUIElementDic[key].AddRange(ugui_elements);
            }
        }

        /// <summary>
        /// 对象切换
        /// </summary>
        public void ElementSwitch(string key)
        {
            // Hiding happens before showing, so an object that belongs to both the old and the new
            // group ends up active.
            if (_UGUIElementDic.ContainsKey(_lastKey))
            {
                SetActive(false, _UGUIElementDic[_lastKey]);
            }

            // An unknown key is still recorded, so the old group stays hidden and the next switch
            // has nothing to hide.
            _lastKey = key;
            if (_UGUIElementDic.ContainsKey(_lastKey))
            {
                SetActive(true, _UGUIElementDic[_lastKey]);
            }
        }

        /// <summary>
        /// 对象切换 （记住位置）
        /// </summary>
        public void ElementSwitch(string key, bool recorder_pos)
        {
            Vector2 position = Vector2.zero;
            bool is_recorder = false;
            // The anchored position of the old group's first object is copied to the new group's
            // first object, so the new screen sits where the old one was. Both first objects need
            // a RectTransform. The position is copied only when recorder_pos is set and an old
            // group with a first object existed.
            if (_UGUIElementDic.ContainsKey(_lastKey))
            {
                SetActive(false, _UGUIElementDic[_lastKey]);
                List<GameObject> last_elements = _UGUIElementDic[_lastKey];
                is_recorder = recorder_pos && last_elements.Count > 0 && last_elements[0] != null;

                if (is_recorder)
                {
                    position = last_elements[0].GetComponent<RectTransform>().anchoredPosition;
                }
            }

            _lastKey = key;
            if (_UGUIElementDic.ContainsKey(_lastKey))
            {
                SetActive(true, _UGUIElementDic[_lastKey]);
                if (is_recorder)
                {
                    //重新给位置赋值
                    _UGUIElementDic[_lastKey][0].GetComponent<RectTransform>().anchoredPosition = position;
                }
            }
        }

        private void SetActive(bool is_active, List<GameObject> elements)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                // Null or destroyed entries are skipped instead of throwing.
                if (elements[i] != null)
                {
                    elements[i].SetActive(is_active);
                }
            }
        }

        /// <summary>
        /// Does nothing if the canvas is already indexed, is not found, or has no Canvas component.
        /// Only the first case is remembered, so the other two retry on the next call.
        /// </summary>
        public static void CreateUGUI(string canvas_id)
        {
            if (_canvasFullname.ContainsKey(canvas_id))
            {
                return;
            }

            GameObject apply_canvas = GameObjectTools.FindGameObject(canvas_id);
            if (apply_canvas == null)
            {
                return;
            }

            Canvas canvas = apply_canvas.GetComponent<Canvas>();
            if (canvas == null)
            {
                return;
            }

            _canvasFullname.Add(canvas_id, new Dictionary<string, GameObject>());
            _cavasSingeName.Add(canvas_id, new Dictionary<string, GameObject>());

            if (apply_canvas.transform.childCount > 0)
            {
                foreach (Transform trans in apply_canvas.transform)
                {
                    TransRecursion(canvas_id, trans, canvas_id + ".");
                }
            }
        }

        public static bool IsCreatedCanvas(string canvas_id)
        {
            return _canvasFullname.ContainsKey(canvas_id);
        }

        private static Dictionary<string, Dictionary<string, GameObject>> _canvasFullname = new Dictionary<string, Dictionary<string, GameObject>>();

        private static Dictionary<string, Dictionary<string, GameObject>> _cavasSingeName = new Dictionary<string, Dictionary<string, GameObject>>();

        /// <summary>
        /// Records every descendant, not only controls. For a repeated bare name or path, the first
        /// object walked is kept.
        /// </summary>
        private static void TransRecursion(string canvas_id, Transform trans, string prefix)
        {
            string fullname = prefix + trans.name;

            if (!_canvasFullname[canvas_id].ContainsKey(fullname))
            {
                _canvasFullname[canvas_id].Add(fullname, trans.gameObject);
            }

            if (!_cavasSingeName[canvas_id].ContainsKey(trans.name))
            {
                _cavasSingeName[canvas_id].Add(trans.name, trans.gameObject);
            }

            if (trans.childCount > 0)
            {
                foreach (Transform child in trans)
                {
                    TransRecursion(canvas_id, child, fullname + ".");
                }
            }
        }

        /// <summary>
        /// 通过canvas名字、UGUI的单名字（UGUI对象名字中不带父级路径）查找当前对象
        /// </summary>
        public static GameObject GetUGUIGameObejctSingleName(string canvas_name, string single_name)
        {
            //根据Canvas查找对应UGUI字典
            if (_cavasSingeName.ContainsKey(canvas_name))
            {
                // Returns null both when the canvas was never indexed and when the name is absent.
                if (_cavasSingeName[canvas_name].ContainsKey(single_name))
                {
                    return _cavasSingeName[canvas_name][single_name];
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// 通过canvas名字、UGUI的全名（UGUI对象名字中附带父级路径）查找当前对象
        /// </summary>
        public static GameObject GetUGUIGameObejctFullname(string canvas_name, string full_name)
        {
            //根据Canvas查找对应UGUI字典
            if (_canvasFullname.ContainsKey(canvas_name))
            {
                if (_canvasFullname[canvas_name].ContainsKey(full_name))
                {
                    return _canvasFullname[canvas_name][full_name];
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        #region UGUI应用
        /// <summary>
        /// 设置文本
        /// </summary>
        public static void SetTextValue(string canvas_id, string text_id, string text_value)
        {
            // Tries the bare name first. If that object has no Text, it falls back to the
            // full-path table. Does nothing when the canvas was never passed to CreateUGUI.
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
        #endregion

        /// <summary>
        /// Resets only the instance state; the static canvas index is left as it is.
        /// </summary>
        public void Clear()
        {
            _UGUIElementDic.Clear();
            _lastKey = "";
        }
    }
}
