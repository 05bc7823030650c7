/*
 * Shows a floating label next to the mouse cursor that names the listed scene part under it.
 * ParaParser fills a map from object names to label text, gives each named object a collider so
 * rays can hit it, and picks the camera to cast from. Each frame, Update casts a ray from that
 * camera through the mouse position, stores the matched transform in _moveTrans and widens the
 * window to fit the text. OnGUI then places and draws the window while the bool state value held
 * in _switch is true. ParaParser must succeed before Update runs, because RayCast reads _camera
 * and the map.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Collections.Generic;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_ComponentTips : BlueActionBehaviour
    {
        /// <summary>
        /// Keys are GameObject names, compared with the hit collider's transform name, and values
        /// are the label text; Add throws on a repeated name.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _componentTipsDic = new System.Collections.Generic.Dictionary<string, string>();

        private Camera _camera;
        /// <summary>
        /// Transform of the listed part under the cursor from the last RayCast, or null when there
        /// is none; OnGUI draws only while it is set.
        /// </summary>
        private Transform _moveTrans;

        /// <summary>
        /// Static, so every instance shares one window rectangle and one label rectangle; Update
        /// sets their width and OnGUI sets the window position.
        /// </summary>
        private static Rect componentsRect;
        private static Rect componentsLabel;


        private bool _bite;
        /// <summary>
        /// Mirrors the bool state value; while false, neither Update casts rays nor OnGUI draws.
        /// </summary>
        private bool _switch;

        public Blue_Action_ComponentTips() : base()
        {
            // Declares bool as the state value type, which Init and Active check before casting
            // StateVar's value.
            this.AddType(typeof(bool));
        }


        private void Start()
        {
            // Starts at 90 by 60; Update later widens it to fit the text, while the height stays
            // fixed and the label sits 15 pixels below the window top.
            componentsRect = new Rect(100, 100, 90, 60);
            componentsLabel = new Rect(0, 15, 90, 40);

            // The border values mark the edges of the loaded background image that are not
            // stretched, and padding keeps content inside them.
            sty_PartsWindow.normal.background = Resources.Load("_Blueprint/Texture/Purple") as Texture2D;
            sty_PartsWindow.wordWrap = true;
            sty_PartsWindow.border.left = 16;
            sty_PartsWindow.border.right = 16;
            sty_PartsWindow.border.top = 36;
            sty_PartsWindow.border.bottom = 17;
            sty_PartsWindow.padding.left = 16;
            sty_PartsWindow.padding.right = 16;
            sty_PartsWindow.padding.top = 4;
            sty_PartsWindow.padding.bottom = 20;

        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();

                if (!_switch)
                {
                    // Turning off also stops any coroutines on this behaviour; Update and OnGUI
                    // stop on their own through _switch.
                    this.StopAllCoroutines();

                }
            }
        }

        private GUIStyle sty_PartsWindow = new GUIStyle();

        private static float singleCharLength = 0f;

        #region UI展示


        void OnGUI()
        {
            if (_switch && _moveTrans != null)
            {
                // GUI y runs down from the top while Input.mousePosition y runs up from the
                // bottom, so y is flipped: on a 1080-high screen with the mouse at (500, 300) the
                // window goes to (512, 784), just right of and below the cursor.
                componentsRect.x = Input.mousePosition.x + 12;
                componentsRect.y = Screen.height - Input.mousePosition.y + 4;


                // Keeps the window on screen: with a 1920-wide screen, width 105 and x 1850, x
                // becomes 1815.
                if (componentsRect.x + componentsRect.width > Screen.width)
                {
                    componentsRect.x = Screen.width - componentsRect.width;
                }
                if (componentsRect.y + componentsRect.height > Screen.height)
                {
                    componentsRect.y = Screen.height - componentsRect.height;
                }

                // GUI.Window returns the rectangle after any dragging, so it is stored back; the
                // same ID is then raised above other windows.
                componentsRect = GUI.Window(29, componentsRect, ComponentsWindow, string.Empty, sty_PartsWindow);
                GUI.BringWindowToFront(29);

            }
        }

        private void Update()
        {
            // RayCast sets _moveTrans on a hit, so the lookup below only runs for a name that is
            // in the map.
            if (_switch && _camera != null && RayCast())
            {
                // The width grows by 15 pixels per character plus 30, so a 5-character label gives
                // 105; the label rectangle copies the width so the centred text matches the
                // window.
                componentsRect.width = _componentTipsDic[_moveTrans.name].Length * 15 + 30;
                componentsLabel.width = componentsRect.width;
            }
        }

        private void ComponentsWindow(int WindowID)
        {
            // These settings change the shared GUI.skin, so the alignment is put back to UpperLeft
            // after drawing to keep UpperCenter out of other GUI code.
            GUI.depth = 1;
            GUI.skin.label.alignment = TextAnchor.UpperCenter;
            GUI.skin.label.fontSize = 15;
            GUI.skin.label.normal.background = null;
            GUI.skin.label.normal.textColor = Color.black;
            // _moveTrans is not null here because OnGUI opens the window only while it is set.
            GUI.Label(componentsLabel, _componentTipsDic[_moveTrans.name]);
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
        }

        #endregion

        /// <summary>
        /// Takes two or three parameters: object names split by an ASCII or full-width comma,
        /// matching labels, and an optional camera given by name or as *Var of a BlueString name or
        /// a BlueGameObject. It logs an error and returns false at the first problem.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 3 && para_array.Length != 2)
            {
                Debug.LogError("Component_Tips|部件提示 响应参数个数错误，应该为2或者3个参数！");
                return false;
            }

            string[] keyNames = para_array[0].Split(',', '，');

            for (int i = 0; i < keyNames.Length; i++)
            {
                // Any name not found fails the whole parse; objects checked before it may already
                // have received colliders.
                GameObject game_obj = GameObject.Find(keyNames[i]);
                if (game_obj == null)
                {
                    Debug.LogError("Component_Tips|部件提示 物体" + keyNames[i] + "在场景中不存在。");
                    return false;
                }
                else
                {
                    if (game_obj.GetComponent<Collider>() == null)
                    {
                        // Adds a MeshCollider where none exists, so the raycast can hit the part.
                        game_obj.AddComponent<MeshCollider>();
                    }
                }
            }

            string[] tipsNames = para_array[1].Split(',', '，');

            // Names and labels pair by position, so the counts must match: "A,B" with "Tip1,Tip2"
            // maps A to Tip1 and B to Tip2.
            if (tipsNames.Length != keyNames.Length)
            {
                Debug.LogError("Component_Tips|部件提示 部件提示部件物体名数量" + keyNames.Length + "和部件名称数量" + tipsNames.Length + "不匹配。");
                return false;
            }
            if (new HashSet<string>(keyNames).Count != keyNames.Length)
            {
                Debug.LogError("Component_Tips|部件提示 部件提示部件物体名重复：" + para_array[0]);
                return false;
            }
            // The map is cleared only after both lists pass validation, so a parse that fails
            // earlier keeps the previous map.
            _componentTipsDic.Clear();
            for (int i = 0; i < keyNames.Length; i++)
            {
                _componentTipsDic.Add(keyNames[i], tipsNames[i]);
            }
            if (para_array.Length > 2)
            {
                // A leading * marks a BlueVar reference, and the text after the asterisk is the
                // variable name.
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        IBlueVar blue_var;
                        blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        //BlueString
                        if (blue_var.GetType() == typeof(BlueString))
                        {
                            // For a BlueString, the variable's current value is the name of the
                            // camera object.
                            GameObject camera = GameObjectTools.FindGameObject(((BlueString)blue_var).Value);
                            if (camera == null)
                            {
                                Debug.LogError("Component_Tips|部件提示 响应传入参数格式错误，当前BlueString对应的GameObject在场景中找不到，BlueString为： " + para_array[2] + "，其值为：" + ((BlueString)blue_var).Value + "，无法找到Camera物体，请检查！");
                                return false;
                            }
                            if (camera.GetComponent<Camera>() == null)
                            {
                                Debug.LogError("Component_Tips|部件提示 响应传入参数格式错误，当前BlueString对应的GameObject物体： " + ((BlueString)blue_var).Value + "，场景中该物体没有Cmaera组件，请检查！");
                                return false;
                            }
                            _camera = camera.GetComponent<Camera>();

                        }
                        else if (blue_var.GetType() == typeof(BlueGameObject))
                        {
                            GameObject camera = ((BlueGameObject)blue_var).Value;

                            if (camera == null)
                            {
                                Debug.LogError("Component_Tips|部件提示 响应传入参数格式错误，当前BlueGameObject对应的GameObject为null，BlueGameObject为： " + para_array[2] + "，无法找到Camera物体，请检查！");
                                return false;
                            }
                            if (camera.GetComponent<Camera>() == null)
                            {
                                Debug.LogError("Component_Tips|部件提示 响应传入参数格式错误，当前BlueString对应的BlueGameObject： " + para_array[2] + "，场景中该物体没有Cmaera组件，请检查！");
                                return false;
                            }
                            _camera = camera.GetComponent<Camera>();
                        }
                        else
                        {
                            Debug.LogError("Component_Tips|部件提示  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueString类型或者BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("Component_Tips|部件提示 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    GameObject camera = GameObjectTools.FindGameObject(para_array[2]);

                    if (camera == null)
                    {
                        Debug.LogError("Component_Tips|部件提示 响应参数错误，第4个参数应该Camera物体名，当前填写参数为：" + para_array[2] + "，场景中无法找到该物体，请检查！");
                        return false;
                    }

                    if (camera.GetComponent<Camera>() == null)
                    {
                        Debug.LogError("Component_Tips|部件提示 响应传入参数格式错误，当前物体： " + para_array[2] + "，场景中该物体没有Cmaera组件，请检查！");
                        return false;
                    }
                    _camera = camera.GetComponent<Camera>();
                }

            }
            else
            {
                // With only two parameters, Camera.main is used.
                _camera = Camera.main;
            }
            return true;
        }

        /// <summary>
        /// true表示碰撞到了带碰撞体的部件，false表示没有
        /// </summary>
        /// <returns></returns>
        private bool RayCast()
        {
            // The ray starts at the camera and passes through the mouse pixel.
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);

            // When _bite is true, every hit along the ray is checked, so a listed part behind an
            // unlisted one still matches and the first listed one in the returned array wins;
            // otherwise only the nearest hit counts.
            if (_bite)
            {
                RaycastHit[] hits;
                hits = Physics.RaycastAll(ray, Mathf.Infinity);
                if (hits.Length > 0)
                {
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider != null)
                        {

                            List<string> allCollider = new List<string>(_componentTipsDic.Keys);
                            if (allCollider.Contains(hit.collider.transform.name))
                            {
                                _moveTrans = hit.collider.transform;
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null)
                    {

                        List<string> allCollider = new List<string>(_componentTipsDic.Keys);
                        if (allCollider.Contains(hit.collider.transform.name))
                        {
                            _moveTrans = hit.collider.transform;
                            return true;
                        }
                    }
                }

            }
            // Any miss clears _moveTrans, which hides the window in OnGUI and skips the resize in
            // Update.
            _moveTrans = null;
            return false;
        }


    }
}
