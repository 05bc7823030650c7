/*
 * Wires UGUI buttons, toggles and input fields to caller handlers, finding each control by canvas
 * and name. The first lookup on a canvas finds the canvas object and checks that it has a Canvas
 * component. It then walks all descendants once through TransRecursion, which records every
 * Button, InputField and Toggle into per-canvas tables keyed both by bare object name and by
 * dotted path from the canvas. Later lookups read only those tables, so controls added after the
 * walk are not seen until Clear empties them. Each Create…Action call adds a listener that
 * forwards fixed ids, plus any event value, to the handler.
 */
using Blueprint.framework.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;







namespace Blueprint.TEE
{
    /// <summary>
    /// Holds one pair of lookup tables per control type: the outer key is the canvas id, and the
    /// inner key is either a bare object name or a full dotted path.
    /// </summary>
    public class Blue_UGUILogic
    {
        //按钮字典
        private Dictionary<string, Dictionary<string, Button>> _fullNameButtonDic = new Dictionary<string, Dictionary<string, Button>>();

        /// <summary>
        /// Bare-name table. When several controls on one canvas share a name, only the first one
        /// met in the walk is kept, with no warning, while the full-path table logs one.
        /// </summary>
        private Dictionary<string, Dictionary<string, Button>> _singleNameButtonDic = new Dictionary<string, Dictionary<string, Button>>();

        /// <summary>
        /// Returns true after adding a click listener that calls action with the three ids captured
        /// at this call. Returns false and logs when the canvas or the button cannot be found. Each
        /// successful call adds one more listener, so registering the same button twice makes one
        /// click call the handler twice.
        /// </summary>
        public bool CreateButtonAction(string canvas_id, string button_id, string action_id, string group_id, string element_key, Action<string, string, string> action)
        {
            UnityEngine.UI.Button.ButtonClickedEvent button_click_event = OnClickEvent(canvas_id, button_id);
            if (button_click_event != null)
            {
                button_click_event.AddListener(() =>
                {
                    action(action_id, group_id, element_key);
                });

                return true;
            }

            Debug.LogError("教练考---加载教练考界面---UGUI Button加载失败，当前Canvas为：" + canvas_id + "，Button名为：" + button_id + "，请检查！");
            return false;
        }




        /// <summary>
        /// Works like the other overload, but also captures the given ActionType and passes it to
        /// the handler on each click.
        /// </summary>
        public bool CreateButtonAction(string canvas_id, string button_id, string action_id, string group_id, string element_key, ActionType type, Action<string, string, string, ActionType> action)
        {
            UnityEngine.UI.Button.ButtonClickedEvent button_click_event = OnClickEvent(canvas_id, button_id);
            if (button_click_event != null)
            {
                button_click_event.AddListener(() =>
                {
                    action(action_id, group_id, element_key, type);
                });

                return true;
            }

            Debug.LogError("教练考---加载教练考界面---UGUI Button加载失败，当前Canvas为：" + canvas_id + "，Button名为：" + button_id + "，请检查！");
            return false;
        }

        /// <summary>
        /// Resolves a button's click event and builds the canvas tables on first use. Example: for
        /// canvas "Main" with child "Panel" holding button "OK", the button is found by "OK" or by
        /// "Main.Panel.OK". The bare-name table is tried before the full-path table.
        /// </summary>
        private UnityEngine.UI.Button.ButtonClickedEvent OnClickEvent(string canvas_id, string button_id)
        {
            // Both tables for a canvas are always added together, so once either has the key both
            // can be indexed. A canvas already walked is never walked again here, so an unknown
            // name returns null.
            if (_singleNameButtonDic.ContainsKey(canvas_id) || _fullNameButtonDic.ContainsKey(canvas_id)) //当前画布已加载按钮 
            {
                //key = 按钮名，value = 按钮
                if (_singleNameButtonDic[canvas_id].ContainsKey(button_id))
                {
                    return _singleNameButtonDic[canvas_id][button_id].onClick;
                }
                else if (_fullNameButtonDic[canvas_id].ContainsKey(button_id))
                {
                    return _fullNameButtonDic[canvas_id][button_id].onClick;
                }
                else
                {
                    return null;
                }
            }
            
            //apply for canvas
            GameObject apply_canvas = GameObjectTools.FindGameObject(canvas_id);
            // A canvas that is not found is not recorded, so each later call searches the scene
            // for it again.
            if (apply_canvas == null)
            {
                Debug.LogError("教练考---加载教练考界面---UGUI Canvas加载失败，场景中不存在对应的Canvas，Canvas名：" + canvas_id);
                return null;
            }
            Canvas canvas = apply_canvas.GetComponent<Canvas>();
            if (canvas == null)
            {
                Debug.LogError("教练考---加载教练考界面---UGUI Canvas加载失败，场景中物体：" + canvas_id + "，该物体上没有Canvas组件！");
                return null;
            }

            // Empty tables are added before the walk so the canvas counts as loaded even when it
            // holds no button. This makes the recursive call below take the lookup branch instead
            // of walking again.
            _fullNameButtonDic.Add(canvas_id, new Dictionary<string, Button>());
            _singleNameButtonDic.Add(canvas_id, new Dictionary<string, Button>());
            AddMissingCanvasTables(canvas_id);

            if (apply_canvas.transform.childCount > 0)
            {
                foreach (Transform trans in apply_canvas.transform)
                {
                    // Top-level children get the prefix "canvas_id.", so every full path starts
                    // with the canvas id.
                    TransRecursion(canvas_id, trans, canvas_id + ".");
                }
            }

            // The tables now hold this canvas, so this call takes the lookup branch and recurses
            // only once.
            return OnClickEvent(canvas_id, button_id);
        }

        //遍历物体
        private void TransRecursion(string canvas_id, Transform trans, string prefix)
        {
            // Depth-first walk that records this object and then its children. One walk fills the
            // button, input field and toggle tables together, whichever lookup started it.
            // Example: prefix "Main.Panel." and name "OK" give the full path "Main.Panel.OK".
            string fullname = prefix + trans.name;

            Button button = trans.gameObject.GetComponent<Button>();
            if (button != null)
            {
                // Creates the canvas entry if it is still missing. Later button lookups on this
                // canvas then read these tables without walking again.
                if (!_fullNameButtonDic.ContainsKey(canvas_id))
                {
                    _fullNameButtonDic.Add(canvas_id, new Dictionary<string, Button>());
                    _singleNameButtonDic.Add(canvas_id, new Dictionary<string, Button>());
                }

                // A full path repeats only when siblings share a name. The first one walked is
                // kept, and later ones only log a warning.
                if (!_fullNameButtonDic[canvas_id].ContainsKey(fullname))
                {
                    _fullNameButtonDic[canvas_id].Add(fullname, trans.gameObject.GetComponent<Button>());
                }
                else
                {
                    Debug.LogWarning("教练考---加载教练考界面---UGUI中有多个Button元素名字完全相同，只会查找到最先记录的一个Button，请相关人员自己注意，当前名为：" + fullname);
                }

                if (!_singleNameButtonDic[canvas_id].ContainsKey(trans.name))
                {
                    _singleNameButtonDic[canvas_id].Add(trans.name, trans.gameObject.GetComponent<Button>());
                }
            }

            //InputField记录
            InputField input = trans.gameObject.GetComponent<InputField>();
            if (input != null)
            {
                // Same recording rules as for buttons: the first entry for a path or a bare name
                // wins.
                if (!_fullNameInputFieldDic.ContainsKey(canvas_id))
                {
                    _fullNameInputFieldDic.Add(canvas_id, new Dictionary<string, InputField>());
                    _singleNameInputFieldDic.Add(canvas_id, new Dictionary<string, InputField>());
                }

                if (!_fullNameInputFieldDic[canvas_id].ContainsKey(fullname))
                {
                    _fullNameInputFieldDic[canvas_id].Add(fullname, trans.gameObject.GetComponent<InputField>());
                }
                else
                {
                    Debug.LogWarning("教练考---加载教练考界面---UGUI中有多个InputField元素名字完全相同，只会查找到最先记录的一个InputField，请相关人员自己注意，当前名为：" + fullname);
                }

                if (!_singleNameInputFieldDic[canvas_id].ContainsKey(trans.name))
                {
                    _singleNameInputFieldDic[canvas_id].Add(trans.name, trans.gameObject.GetComponent<InputField>());
                }
            }

            //Toggle记录
            UnityEngine.UI.Toggle toggle = trans.gameObject.GetComponent<UnityEngine.UI.Toggle>();
            // Same recording rules again, into the toggle tables.
            if (toggle != null)
            {
                if (!_fullNameToggleDic.ContainsKey(canvas_id))
                {
                    _fullNameToggleDic.Add(canvas_id, new Dictionary<string, UnityEngine.UI.Toggle>());
                    _singleNameToggleDic.Add(canvas_id, new Dictionary<string, UnityEngine.UI.Toggle>());
                }

                if (!_fullNameToggleDic[canvas_id].ContainsKey(fullname))
                {
                    _fullNameToggleDic[canvas_id].Add(fullname, trans.gameObject.GetComponent<UnityEngine.UI.Toggle>());
                }
                else
                {
                    Debug.LogWarning("教练考---加载教练考界面---UGUI中有多个Toggle元素名字完全相同，只会查找到最先记录的一个Toggle，请相关人员自己注意，当前名为：" + fullname);
                }

                if (!_singleNameToggleDic[canvas_id].ContainsKey(trans.name))
                {
                    _singleNameToggleDic[canvas_id].Add(trans.name, trans.gameObject.GetComponent<UnityEngine.UI.Toggle>());
                }
            }

            // Each child's prefix is this object's full path plus a dot, which adds one path
            // segment per level of depth.
            if (trans.childCount > 0)
            {
                foreach (Transform child in trans)
                {
                    TransRecursion(canvas_id, child, fullname + ".");
                }
            }
        }

        #region Toggle
        /// <summary>
        /// Toggle tables, filled by the same walk as the button tables.
        /// </summary>
        private Dictionary<string, Dictionary<string, UnityEngine.UI.Toggle>> _fullNameToggleDic = new Dictionary<string, Dictionary<string, UnityEngine.UI.Toggle>>();

        private Dictionary<string, Dictionary<string, UnityEngine.UI.Toggle>> _singleNameToggleDic = new Dictionary<string, Dictionary<string, UnityEngine.UI.Toggle>>();

        /// <summary>
        /// Returns true after adding a listener that forwards action_id and the toggle's new on/off
        /// value. Returns false and logs otherwise. Repeated calls stack listeners.
        /// </summary>
        public bool CreateToggleAction(string canvas_id, string toggle_id, string action_id, Action<string, bool> action)
        {
            UnityEngine.UI.Toggle.ToggleEvent toggle_event = OnValueChange(canvas_id, toggle_id);
            if (toggle_event != null)
            {
                toggle_event.AddListener((bool new_value) =>
                {
                    action(action_id, new_value);
                });

                return true;
            }

            Debug.LogError("教练考---加载教练考界面---UGUI Toggle加载失败，当前Canvas为：" + canvas_id + "，Toggle名为：" + toggle_id + "，请检查！");
            return false;
        }

        /// <summary>
        /// Resolves a toggle's value-changed event, building the tables on first use, in the same
        /// way as OnClickEvent.
        /// </summary>
        private UnityEngine.UI.Toggle.ToggleEvent OnValueChange(string canvas_id, string toggle_id)
        {
            // These tables exist once any lookup has walked this canvas. Otherwise this branch is
            // skipped and the canvas is walked from the scene.
            if (_singleNameToggleDic.ContainsKey(canvas_id) || _fullNameToggleDic.ContainsKey(canvas_id))
            {
                if (_singleNameToggleDic[canvas_id].ContainsKey(toggle_id))
                {
                    return _singleNameToggleDic[canvas_id][toggle_id].onValueChanged;
                }
                else if (_fullNameToggleDic[canvas_id].ContainsKey(toggle_id))
                {
                    return _fullNameToggleDic[canvas_id][toggle_id].onValueChanged;
                }
                else
                {
                    return null;
                }
            }

            GameObject apply_canvas = GameObjectTools.FindGameObject(canvas_id);
            if (apply_canvas == null)
            {
                Debug.LogError("教练考---加载教练考界面---UGUI Canvas加载失败，场景中不存在对应的Canvas，Canvas名：" + canvas_id);
                return null;
            }

            Canvas canvas = apply_canvas.GetComponent<Canvas>();
            if (canvas == null)
            {
                Debug.LogError("教练考---加载教练考界面---UGUI Canvas加载失败，场景中物体：" + canvas_id + "，该物体上没有Canvas组件！");
                return null;
            }

            // Added before the walk so that a canvas with no toggle still counts as loaded for the
            // call below.
            _fullNameToggleDic.Add(canvas_id, new Dictionary<string, UnityEngine.UI.Toggle>());
            _singleNameToggleDic.Add(canvas_id, new Dictionary<string, UnityEngine.UI.Toggle>());
            AddMissingCanvasTables(canvas_id);

            if (apply_canvas.transform.childCount > 0)
            {
                foreach (Transform trans in apply_canvas.transform)
                {
                    TransRecursion(canvas_id, trans, canvas_id + ".");
                }
            }

            // Takes the lookup branch now that the canvas is recorded.
            return OnValueChange(canvas_id, toggle_id);
        }
        #endregion Toggle

        #region InputField
        private Dictionary<string, Dictionary<string, InputField>> _fullNameInputFieldDic = new Dictionary<string, Dictionary<string, InputField>>();

        private Dictionary<string, Dictionary<string, InputField>> _singleNameInputFieldDic = new Dictionary<string, Dictionary<string, InputField>>();

        /// <summary>
        /// Adds a listener that forwards action_id and the field's current text on every edit.
        /// Returns false and logs when the canvas or field cannot be found. Repeated calls stack
        /// listeners.
        /// </summary>
        public bool CreateInputFieldAction(string canvas_id, string inputfield_id, string action_id, Action<string, string> action)
        {
            InputField.OnChangeEvent inputfield_event = OnInputFieldChange(canvas_id, inputfield_id);
            if (inputfield_event != null)
            {
                inputfield_event.AddListener((string new_value) =>
                {
                    action(action_id, new_value);
                });

                return true;
            }

            Debug.LogError("教练考---加载教练考界面---UGUI InputField加载失败，当前Canvas为：" + canvas_id + "，InputField名为：" + inputfield_id + "，请检查！");
            return false;
        }

        /// <summary>
        /// Resolves an input field's change event, following the same first-use walk and
        /// bare-name-first lookup as the button and toggle versions.
        /// </summary>
        private InputField.OnChangeEvent OnInputFieldChange(string canvas_id, string inputfield_id)
        {
            if (_singleNameInputFieldDic.ContainsKey(canvas_id) || _fullNameInputFieldDic.ContainsKey(canvas_id))
            {
                if (_singleNameInputFieldDic[canvas_id].ContainsKey(inputfield_id))
                {
                    return _singleNameInputFieldDic[canvas_id][inputfield_id].onValueChanged;
                }
                else if (_fullNameInputFieldDic[canvas_id].ContainsKey(inputfield_id))
                {
                    return _fullNameInputFieldDic[canvas_id][inputfield_id].onValueChanged;
                }
                else
                {
                    return null;
                }
            }

            GameObject apply_canvas = GameObjectTools.FindGameObject(canvas_id);
            if (apply_canvas == null)
            {
                Debug.LogError("教练考---加载教练考界面---UGUI Canvas加载失败，场景中不存在对应的Canvas，Canvas名：" + canvas_id);
                return null;
            }

            Canvas canvas = apply_canvas.GetComponent<Canvas>();
            if (canvas == null)
            {
                Debug.LogError("教练考---加载教练考界面---UGUI Canvas加载失败，场景中物体：" + canvas_id + "，该物体上没有Canvas组件！");
                return null;
            }

            _fullNameInputFieldDic.Add(canvas_id, new Dictionary<string, InputField>());
            _singleNameInputFieldDic.Add(canvas_id, new Dictionary<string, InputField>());
            AddMissingCanvasTables(canvas_id);

            if (apply_canvas.transform.childCount > 0)
            {
                foreach (Transform trans in apply_canvas.transform)
                {
                    TransRecursion(canvas_id, trans, canvas_id + ".");
                }
            }

            return OnInputFieldChange(canvas_id, inputfield_id);
        }
        #endregion InputField

        /// <summary>
        /// Empties all six tables, so the next lookup on any canvas walks the scene again.
        /// Listeners already added stay on their controls.
        /// </summary>
        public void Clear()
        {
            _fullNameButtonDic.Clear();
            _singleNameButtonDic.Clear();
            _fullNameToggleDic.Clear();
            _singleNameToggleDic.Clear();
            _fullNameInputFieldDic.Clear();
            _singleNameInputFieldDic.Clear();
        }

        // Adds any missing table for the canvas, so one walk marks it loaded for every control type.
        private void AddMissingCanvasTables(string canvas_id)
        {
            if (!_fullNameButtonDic.ContainsKey(canvas_id))
            {
                _fullNameButtonDic.Add(canvas_id, new Dictionary<string, Button>());
                _singleNameButtonDic.Add(canvas_id, new Dictionary<string, Button>());
            }

            if (!_fullNameToggleDic.ContainsKey(canvas_id))
            {
                _fullNameToggleDic.Add(canvas_id, new Dictionary<string, UnityEngine.UI.Toggle>());
                _singleNameToggleDic.Add(canvas_id, new Dictionary<string, UnityEngine.UI.Toggle>());
            }

            if (!_fullNameInputFieldDic.ContainsKey(canvas_id))
            {
                _fullNameInputFieldDic.Add(canvas_id, new Dictionary<string, InputField>());
                _singleNameInputFieldDic.Add(canvas_id, new Dictionary<string, InputField>());
            }
        }
    }
}
