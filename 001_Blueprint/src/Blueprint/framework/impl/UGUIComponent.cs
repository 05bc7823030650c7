/*
 * Indexes the GameObjects under one canvas under two keys, the node's own name and its dotted path
 * from the canvas, and resolves lookups and activation requests against those keys. Names with or
 * without the canvas prefix are accepted by IsCreated and SetState. Activating with show_all also
 * forces every descendant active. Because this is a struct holding dictionary references, copies
 * returned from Blue_UGUI_Manager's dictionary still share and update the same two dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// UGUI组件记录器
    /// </summary>
    public struct UGUIComponent
    {
        //绑定Canvas的名字
        private string _canvasName;
        //绑定Canvas的实际物体
        private GameObject _canvasObj;

        //全称字典
        private Dictionary<string, GameObject> _canvasFullname;

        //单名字典
        private Dictionary<string, GameObject> _cavasSingeName;

        /// <summary>
        /// 绑定Canvas的名字
        /// </summary>
        public string CanvasName
        {
            get
            {
                return this._canvasName;
            }
            set
            {
                this._canvasName = value;
            }
        }

        /// <summary>
        /// 绑定Canvas的实际物体
        /// </summary>
        public GameObject CanvasObj
        {
            get
            {
                return this._canvasObj;
            }
            set
            {
                this._canvasObj = value;
            }
        }
        public UGUIComponent(string canvas, GameObject canvas_obj)
        {
            this._canvasName = canvas;
            this._canvasObj = canvas_obj;
            this._canvasFullname = new Dictionary<string, GameObject>();
            this._cavasSingeName = new Dictionary<string, GameObject>();
        }
        /// <summary>
        /// The first node wins under both keys. A repeated single name is dropped silently, while a
        /// repeated full path logs a warning.
        /// </summary>
        public void Add(string single_name, string fullname, GameObject ui_obj)
        {
            if (!_cavasSingeName.ContainsKey(single_name))
            {
                _cavasSingeName.Add(single_name, ui_obj);
            }
            if (!_canvasFullname.ContainsKey(fullname))
            {
                _canvasFullname.Add(fullname, ui_obj);
            }
            else
            {
                Debug.LogWarning("全名：" + fullname + "，该UI元素名字重复，序号靠下的UI元素将无法被索引到，请注意！");
            }
        }
        public bool IsCreated(string canvas, string ui)
        {
            string fullname;
            // Prefixes the canvas name only when it is missing. With canvas "MainCanvas",
            // "Panel.OK" becomes "MainCanvas.Panel.OK", while "MainCanvas.Panel.OK" is kept as it
            // is.
            if (ui.StartsWith(canvas + "."))
            {
                fullname = ui;
            }
            else
            {
                fullname = canvas + "." + ui;
            }
            if (_canvasFullname.ContainsKey(fullname))
            {
                return true;
            }
            return false;
        }
        public void SetState(string canvas, string ui, bool state, bool show_all)
        {
            // An empty ui targets the canvas object itself, which is not stored in either
            // dictionary.
            if (ui == "")
            {
                CanvasObj.SetActive(state);
                if (state)
                {
                    // show_all applies only when activating. Deactivating a parent already hides
                    // its descendants in the hierarchy.
                    if (show_all)
                    {
                        ShowRecursion(CanvasObj.transform);
                    }
                }
            }
            else if (ui.Contains("."))
            {
                string fullname;
                if (ui.StartsWith(canvas + "."))
                {
                    fullname = ui;
                }
                else
                {
                    fullname = canvas + "." + ui;
                }
                if (_canvasFullname.ContainsKey(fullname))
                {
                    _canvasFullname[fullname].SetActive(state);
                    if (state)
                    {
                        if (show_all)
                        {
                            ShowRecursion(_canvasFullname[fullname].transform);
                        }
                    }
                }
            }
            else
            {
                // A name without a dot is looked up as a single name, which resolves to the first
                // node with that name.
                if (_cavasSingeName.ContainsKey(ui))
                {
                    _cavasSingeName[ui].SetActive(state);
                    if (state)
                    {
                        if (show_all)
                        {
                            ShowRecursion(_cavasSingeName[ui].transform);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Forces the node and all its descendants active, overwriting any earlier inactive state
        /// on them.
        /// </summary>
        private void ShowRecursion(Transform parent)
        {
            parent.gameObject.SetActive(true);
            if (parent.childCount > 0)
            {
                foreach (Transform item in parent)
                {
                    ShowRecursion(item);
                }
            }
        }

        /// <summary>
        /// 输入节点树某一节点的单名来得到游戏物体
        /// </summary>
        /// <param name="single_name"></param>
        /// <returns></returns>
        public GameObject GetSingleNameGameObject(string single_name)
        {
            if (_cavasSingeName.ContainsKey( single_name))
            {
                return _cavasSingeName[single_name];
            }
            return null;
        }

        /// <summary>
        /// 输入节点树某一节点的全称来得到游戏物体
        /// </summary>
        /// <param name="full_name"></param>
        /// <returns></returns>
        public GameObject GetFullnameGameObject(string full_name)
        {
            // Needs the exact key including the canvas prefix, such as "MainCanvas.Panel.OK".
            // Returns null when there is no match.
            if (_canvasFullname.ContainsKey(full_name))
            {
                return _canvasFullname[full_name];
            }
            return null;
        }
    }
}
