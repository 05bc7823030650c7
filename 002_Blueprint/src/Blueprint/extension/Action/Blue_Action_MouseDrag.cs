/*
 * Lets a user grab a collider under the mouse and move its object while a chosen mouse button
 * stays held, limited to one axis or one plane, or moved freely at a fixed screen depth.
 * ParaParser turns three, five or six text parameters into the settings: reference frame, mouse
 * button, axis, and optionally a name or tag filter and a camera. Init and Active read a bool from
 * StateVar into the switch that gates all dragging. Each frame Update raycasts on a button press,
 * and RayCast stores the hit object in _moveTrans. LoopDrag is then started as a coroutine that
 * moves that object every frame until the button is released or the pointer leaves the screen. In
 * the other-object frame, a single hidden helper Transform shared by all instances carries the
 * reference object's rotation during single-axis drags.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Blueprint.extension.Action
{ 
    /// <summary>
    /// Each pressed drag runs its own LoopDrag coroutine, and Active stops every running one when
    /// the switch turns false, so a drag can be cut off mid-gesture by the flow.
    /// </summary>
    public class Blue_Action_MouseDrag : BlueActionBehaviour
    {
        #region 私有字段
        /// <summary>
        /// Static, so every instance shares one helper object, created by the first Init. A drag in
        /// the other-object frame overwrites its rotation and position at the start, so two such
        /// drags at the same time would share one frame.
        /// </summary>
        public static Transform _dragHelp = null; //旋转物体局部坐标系时的辅助父对象
        /// <summary>
        /// Gates Update: while false, presses start no new drags.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Written only by RayCast on a successful hit; Update and LoopDrag read it right after, so
        /// it always refers to the most recently grabbed object.
        /// </summary>
        private Transform _moveTrans; //被拖拽物体的Transform组件，场景中实际被移动的物体
        private int _mouseBtn; //拖拽事件使用的鼠标键，0表示左键，1表示右键，2表示中键
        /// <summary>
        /// Set by ParaParser only for the other-object frame; in the own-frame plane branch
        /// LoopDrag overwrites it with the dragged object each frame.
        /// </summary>
        private Transform _moveRef; //参照系，相对世界还是局部或者某个具体的物体
        private bool _filter; //如果鼠标拖拽事件被触发并且不为空（过滤）
        private bool _include = true; //过滤方式，为空则不需要过滤（true为包含，false为排除）
        private bool _isTag; //过滤条件，标签（tag）或者物体名
        private List<string> _filterName = new List<string>(); //过滤字符串
        private ChooseMode _choose;
        private MoveMode _move;
        /// <summary>
        /// Stays null if no camera is given and the scene has no main camera; Update then never
        /// starts a drag.
        /// </summary>
        private Camera _camera;
        /// <summary>
        /// Set to true only by the three plane axis strings and never reset to false here, so it
        /// picks the plane branches in LoopDrag.
        /// </summary>
        private bool _isPlane;

        /// <summary>
        /// A ray direction component at or below this magnitude counts as parallel to the drag
        /// plane, and that frame is skipped, which avoids dividing by a value near zero.
        /// </summary>
        private float EPSILON = 0.00001f; //取最接近的float误差精度，为零时交点会在一条直线上，所以判断平面与摄像机轴线垂直时应该使用该误差精度
        #endregion

        #region 私有枚举
        /// <summary>
        /// Frame in which the axis or plane from MoveMode is read; Free ignores MoveMode entirely.
        /// </summary>
        private enum ChooseMode
        {
            World, //世界坐标系
            Self, //自身的局部坐标系
            SomeObject, //某个物体的局部坐标系
            Free //自由移动，不需要限定任何坐标系
        }

        /// <summary>
        /// The first three values move along one axis and use the depth-projection path; the last
        /// three use ray-plane intersection and set _isPlane.
        /// </summary>
        private enum MoveMode { X, Y, Z, XY, XZ, YZ }
        #endregion

        #region 构造函数
        /// <summary>
        /// 鼠标拖拽事件响应
        /// </summary> 
        public Blue_Action_MouseDrag() {
            // Registers bool with the base class; Init and Active read StateVar only when its
            // ExpType is bool.
            this.AddType(typeof(bool));
        }
        #endregion

        #region 成员方法
        /// <summary>
        /// 当流程编辑器启动时被调用。
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            //初始化旋转物体局部坐标系时的父对象
            if(_dragHelp == null)
            {
                // A plain empty GameObject with no renderer or collider, used only as a rotatable
                // frame for single-axis drags along another object's axes.
                GameObject obj = new GameObject("_DRAG_HELP");
                _dragHelp = obj.transform;
            }

            if (this.StateVar.ExpType == typeof(bool))
            {
                // Sets the starting on/off state. With no bool state, _switch keeps its default of
                // false and no drag can start.
                _switch = (bool)StateVar.GetValue();
            }
        }

        /// <summary>
        /// 当响应执行时被调用。
        /// </summary>
        public override void Active()
        {
            //当系统传递的参数不为空，并且类型匹配时
            if (this.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
                // Turning the switch off also ends any drag already in progress, not just future
                // presses.
                if (!_switch) StopAllCoroutines();
            }
        }

        /// <summary>
        /// 由AnalyzeManager调用时初始化，进行参数解析  
        /// </summary>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // A count of four is rejected, so a filter mode (fourth) always comes with a filter
            // list (fifth), and a camera (sixth) requires both.
            if (para_array.Length != 6 && para_array.Length != 5 && para_array.Length != 3)
            {
                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应参数个数错误，应该为3个、5个或者6个参数！");
                return false;
            }

            /// 第1个参数，选择参考系
            string str_choose = para_array[0].ToLower();
            // Keywords are compared after ToLower, so "World", "WORLD" and "world" all match; the
            // Chinese keywords are matched as written.
            if (str_choose == "world" || str_choose == "世界")
            {
                _choose = ChooseMode.World;
            }
            else if (str_choose == "self" || str_choose == "相对" || str_choose == "自身")
            {
                _choose = ChooseMode.Self;
            }
            else if(str_choose == "free" || str_choose == "自由")
            {
                _choose = ChooseMode.Free;
            }
            else
            {
                // A leading "*" names a BlueVar that holds the reference object; a BlueString is
                // looked up as an object name, and a BlueGameObject is used directly.
                if(para_array[0].StartsWith("*")){ //获取BlueVar参数
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (blue_var.GetType() == typeof(BlueString))
                        {
                            GameObject temp_obj = GameObjectTools.FindGameObject(((BlueString)blue_var).Value);
                            if (temp_obj == null)
                            {
                                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前BlueString对应的GameObject在场景中找不到，BlueString为： " + para_array[0] + "，其值为：" + ((BlueString)blue_var).Value + "，请检查！");
                                return false;
                            }
                            _moveRef = temp_obj.transform;
                        }
                        else if (blue_var.GetType() == typeof(BlueGameObject))
                        {
                            GameObject temp_obj = ((BlueGameObject)blue_var).Value;

                            if (temp_obj == null)
                            {
                                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前BlueGameObject对应的GameObject为null，BlueGameObject为： " + para_array[0] + "，请检查！");
                                return false;
                            }
                            _moveRef = temp_obj.transform;
                        }
                        else
                        {
                            Debug.LogError("MOUSE_DRAG|鼠标拖拽  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型或者BlueGameObject类型！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
                    if (obj == null)
                    {
                        Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应参数错误，第1个参数应该为“World”或者“世界”、“Self”或者“相对”、“Free”或者“自由”、或者某个物体的名字，当前场景中找不到该物体，当前填写参数为：" + para_array[0] + "，请检查！");
                        return false;
                    }
                    _moveRef = obj.transform;
                }
                // Reached only after _moveRef was resolved by one of the paths above, because each
                // failure returns false first.
                _choose = ChooseMode.SomeObject;
            }

            /// 第2个参数，选择鼠标按键
            string str_mouse = para_array[1].ToLower();
            // The value becomes the button index passed to Input.GetMouseButtonDown and
            // GetMouseButton.
            if (str_mouse == "0" || str_mouse == "left" || str_mouse == "左")
            {
                _mouseBtn = 0;
            }
            else if (str_mouse == "1" || str_mouse == "right" || str_mouse == "右")
            {
                _mouseBtn = 1;
            }
            else if (str_mouse == "2" || str_mouse == "middle" || str_mouse == "中")
            {
                _mouseBtn = 2;
            }
            else
            {
                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前值为： " + para_array[1] + "，鼠标参数格式为:  2. “0”、“left”或者“左”表示鼠标左键拖拽，填“1”、“right”或者“右”表示鼠标右键拖拽，填“2”、“middle”或者“中”表示鼠标中键拖拽！");
                return false;
            }

            /// 第3个参数，选择轴
            string str_move = para_array[2].ToLower();
            // Order of letters in a plane does not matter: "xy" and "yx" give the same mode.
            if (str_move == "x")
            {
                _move = MoveMode.X;
            }
            else if (str_move == "y")
            {
                _move = MoveMode.Y;
            }
            else if (str_move == "z")
            {
                _move = MoveMode.Z;
            }
            else if (str_move == "xy" || str_move == "yx")
            {
                _move = MoveMode.XY;
                _isPlane = true;
            }
            else if (str_move == "xz" || str_move == "zx")
            {
                _move = MoveMode.XZ;
                _isPlane = true;
            }
            else if (str_move == "yz" || str_move == "zy")
            {
                _move = MoveMode.YZ;
                _isPlane = true;
            }
            else if (_choose != ChooseMode.Free)
            {
                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误： " + para_array[2] + "，轴应该填“X”、“Y”、“Z”、“XY”、“XZ”或者“YZ”！");
                return false;
            }

            /// 第4个参数，控制选择过滤限制
            if (para_array.Length > 3)
            {
                // Either '~' or '-' separates kind from mode, e.g. "Tag-Include" splits into "Tag"
                // and "Include"; more than one separator gives more than two parts and is
                // rejected.
                string[] filter_para = para_array[3].Split(new char[2] {'~', '-'});
                if (filter_para.Length != 2)
                {
                    Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应参数格式填写错误，第4个参数应为“物体名~包括”或者“Name~Include”、“物体名~排除”或者“Name~Exclude”、“标签~包括”或“Tag-Include”、“标签~排除”或“Tag-Exclude”，表示过滤条件！");
                    return false;
                }

                // Both parts are trimmed, so "Name ~ Exclude" is accepted.
                if (filter_para[0].Trim() == "物体名" || filter_para[0].Trim().ToLower() == "name")
                {
                    _isTag = false;
                }
                else if (filter_para[0].Trim() == "标签" || filter_para[0].Trim().ToLower() == "tag")
                {
                    _isTag = true;
                }
                else
                {
                    Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应参数格式填写错误，第4个参数应为“物体名~包括”或者“Name~Include”、“物体名~排除”或者“Name~Exclude”、“标签~包括”或“Tag-Include”、“标签~排除”或“Tag-Exclude”，表示过滤条件！");
                    return false;
                }

                if (filter_para[1].Trim() == "包括" || filter_para[1].Trim().ToLower() == "include")
                {
                    _include = true;
                }
                else if (filter_para[1].Trim() == "排除" || filter_para[1].Trim().ToLower() == "exclude")
                {
                    _include = false;
                }
                else
                {
                    Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应参数格式填写错误，第4个参数应为“物体名~包括”或者“Name~Include”、“物体名~排除”或者“Name~Exclude”、“标签~包括”或“Tag-Include”、“标签~排除”或“Tag-Exclude”，表示过滤条件！");
                    return false;
                }
            }
            else
            {
                // With only three parameters, filtering is off and any names left from an earlier
                // parse are dropped.
                _filter = false;
                _filterName.Clear();
            }

            /// 第5个参数，控制具体过滤物体名
            if (para_array.Length > 4)
            {
                // Entries are split on an ASCII comma or a full-width comma.
                string[] filter_string = para_array[4].Split(new char[2] { ',', '，'} );
                for(int i = 0; i < filter_string.Length; i++)
                {
                    // An entry starting with "*" is replaced by the text of that BlueString
                    // variable; any other BlueVar type fails the whole parse.
                    if(filter_string[i].StartsWith("*")) //获取BlueVar参数
                    {
                        if (BlueVarManager.IsCreated(filter_string[i].Substring(1)))
                        {
                            IBlueVar blue_var = BlueVarManager.GetBlueVar(filter_string[i].Substring(1));
                            if (blue_var.GetType() == typeof(BlueString))
                            {
                                string blue_string = ((BlueString)blue_var).Value;
                                // Empty entries and repeats are skipped, e.g. "Cube,,Sphere,Cube"
                                // yields Cube and Sphere.
                                if (blue_string != string.Empty && !_filterName.Contains(blue_string))
                                {
                                    _filterName.Add(blue_string);
                                }
                            }
                            else
                            {
                                Debug.LogError("MOUSE_DRAG|鼠标拖拽  响应传入第5个参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueString类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入第5个参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        // Entries are not trimmed, so "Cube, Sphere" stores " Sphere" with its
                        // leading space, which will not match an object named Sphere.
                        if (filter_string[i] != string.Empty && !_filterName.Contains(filter_string[i]))
                        {
                            _filterName.Add(filter_string[i]);
                        }
                    }
                }

                // Filtering turns on only when at least one name survived; a list made only of
                // empty entries leaves _filter unchanged.
                if(_filterName.Count > 0)
                {
                    _filter = true;
                }
            }
            else
            {
                _filter = false;
                _filterName.Clear();
            }
            
            /// 第6个参数，控制察看Camera物体名
            if (para_array.Length > 5)
            {
                // Camera resolution follows the same three routes as the first parameter, but the
                // found object must also carry a Camera component.
                if (para_array[5].StartsWith("*")) //获取BlueVar参数
                {
                    if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                    {
                        IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                        if (blue_var.GetType() == typeof(BlueString))
                        {
                            GameObject temp_obj = GameObjectTools.FindGameObject(((BlueString)blue_var).Value);
                            if (temp_obj == null)
                            {
                                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前BlueString对应的GameObject在场景中找不到，BlueString为： " + para_array[5] + "，其值为：" + ((BlueString)blue_var).Value + "，无法找到Camera物体，请检查！");
                                return false;
                            }
                            if (temp_obj.GetComponent<Camera>() == null)
                            {
                                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前BlueString对应的GameObject物体： " + ((BlueString)blue_var).Value + "，场景中该物体没有Cmaera组件，请检查！");
                                return false;
                            }
                            _camera = temp_obj.GetComponent<Camera>();
                        }
                        else if (blue_var.GetType() == typeof(BlueGameObject))
                        {
                            GameObject temp_obj = ((BlueGameObject)blue_var).Value;

                            if (temp_obj == null)
                            {
                                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前BlueGameObject对应的GameObject为null，BlueGameObject为： " + para_array[5] + "，无法找到Camera物体，请检查！");
                                return false;
                            }
                            if (temp_obj.GetComponent<Camera>() == null)
                            {
                                Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前BlueString对应的BlueGameObject： " + para_array[5] + "，场景中该物体没有Cmaera组件，请检查！");
                                return false;
                            }
                            _camera = temp_obj.GetComponent<Camera>();
                        }
                        else
                        {
                            Debug.LogError("MOUSE_DRAG|鼠标拖拽  响应传入参数格式错误： " + para_array[5] + "，该BlueVar变量不是BlueString类型或者BlueGameObject类型！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    GameObject obj = GameObjectTools.FindGameObject(para_array[5]);
                    if (obj == null)
                    {
                        Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应参数错误，第4个参数应该Camera物体名，当前填写参数为：" + para_array[5] + "，场景中无法找到该物体，请检查！");
                        return false;
                    }

                    if (obj.GetComponent<Camera>() == null)
                    {
                        Debug.LogError("MOUSE_DRAG|鼠标拖拽 响应传入参数格式错误，当前物体： " + para_array[5] + "，场景中该物体没有Cmaera组件，请检查！");
                        return false;
                    }
                    _camera = obj.GetComponent<Camera>();
                }
 
            }
            else
            {
                // Without a sixth parameter, the camera tagged as main at parse time is kept, even
                // if the main camera changes later.
                _camera = Camera.main;
            }

            return true;
        }
        #endregion  

        #region 监听鼠标事件  

        void Update()
        {
            //鼠标击下 则检测射线是否与物体碰撞
            if (_switch && _camera != null && Input.GetMouseButtonDown(_mouseBtn))
            {
                // RayCast also assigns _moveTrans on success; the lines below depend on that
                // having happened first.
                if (RayCast())
                {
                    // The z of a screen point is the distance from the camera; this depth is kept
                    // so the mouse can be mapped back to world space at the object's distance.
                    Vector3 screen_space = _camera.WorldToScreenPoint(_moveTrans.position);
                    // Grab offset between the object's pivot and the world point under the cursor
                    // at that depth, so the object does not jump to centre on the cursor. E.g.
                    // pivot (2,0,5), cursor point (1.5,0,5), offset (0.5,0,0).
                    Vector3 offset = _moveTrans.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screen_space.z));
                    // The current position is passed as the fixed origin; only the other-object
                    // frame uses it.
                    StartCoroutine(LoopDrag(screen_space, offset, _moveTrans.position));
                }
            }
        }

        #endregion

        #region 循环拖拽物体
        /// <summary>
        /// Runs once per pressed drag and branches once on the reference frame; each branch loops a
        /// frame at a time, moving _moveTrans from the current pointer position. screen_space and
        /// offset are captured at the press and never recomputed.
        /// </summary>
        IEnumerator LoopDrag(Vector3 screen_space, Vector3 offset, Vector3 origin)
        {
            if(_choose == ChooseMode.World) //chooseMode为世界
            {
                // Continues while the chosen mouse button is held, or while the first touch is in
                // its moved phase; a touch that is held still ends the loop.
                while (Input.GetMouseButton(_mouseBtn) //点击左键或者拖动
                    || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    // Leaving the screen rectangle ends the drag for good; the user must press
                    // again to resume.
                    if (Input.mousePosition.x > Screen.width || Input.mousePosition.x < 0
                     || Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height)
                        break;

                    if (!_isPlane)
                    {
                        // Depth is re-read from the object's current position each frame, so
                        // single-axis drags follow the object's present distance rather than the
                        // depth at the press.
                        float obj_distance = _camera.WorldToScreenPoint(_moveTrans.position).z;
                        Vector3 curPosition = _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, obj_distance));
                        if (_move == MoveMode.X)
                        {
                            // Only one world coordinate changes. E.g. cursor point x = 3 and
                            // offset.x = -0.5 put the object at x = 2.5 with y and z untouched.
                            _moveTrans.position = new Vector3(curPosition.x + offset.x, _moveTrans.position.y, _moveTrans.position.z);
                        }
                        else if (_move == MoveMode.Y)
                        {
                            _moveTrans.position = new Vector3(_moveTrans.position.x, curPosition.y + offset.y, _moveTrans.position.z);
                        }
                        else if (_move == MoveMode.Z)
                        {
                            _moveTrans.position = new Vector3(_moveTrans.position.x, _moveTrans.position.y, curPosition.z + offset.z);
                        }
                    }
                    else
                    {
                        // Plane drags intersect the mouse ray with a world-aligned plane through
                        // the object, so the object stays on that plane whatever the camera angle.
                        Ray ray = _camera.ScreenPointToRay(Input.mousePosition); //获取鼠标位置处的射线
                        float temp = 1.0f;
                        if (_move == MoveMode.XY)
                        {
                            if(Mathf.Abs(ray.direction.z) > EPSILON) //射线与直线不平行
                            {
                                // Ray parameter where the ray reaches the object's z. E.g. origin
                                // z = -10, direction z = 1, object z = 0 give temp = 10, and the
                                // hit point is origin + 10 × direction, plus the grab offset.
                                temp = (_moveTrans.position.z - ray.origin.z) / ray.direction.z;
                                _moveTrans.position = new Vector3(ray.origin.x + ray.direction.x * temp + offset.x,
                                                 ray.origin.y + ray.direction.y * temp + offset.y, _moveTrans.position.z);
                            }
                        }
                        else if (_move == MoveMode.XZ)
                        {
                            if (Mathf.Abs(ray.direction.y) > EPSILON) //射线与直线不平行
                            {
                                temp = (_moveTrans.position.y - ray.origin.y) / ray.direction.y;
                                _moveTrans.position = new Vector3(ray.origin.x + ray.direction.x * temp + offset.x, _moveTrans.position.y,
                                                 ray.origin.z + ray.direction.z * temp + offset.z);
                            }
                        }
                        else
                        {
                            // This last branch serves YZ, the only plane mode left.
                            if (Mathf.Abs(ray.direction.x) > EPSILON) //射线与直线不平行
                            {
                                temp = (_moveTrans.position.x - ray.origin.x) / ray.direction.x;
                                _moveTrans.position = new Vector3(_moveTrans.position.x, ray.origin.y + ray.direction.y * temp + offset.y,
                                                 ray.origin.z + ray.direction.z * temp + offset.z);
                            }
                        }
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
            else if (_choose == ChooseMode.Self) //chooseMode是相对
            {
                while (Input.GetMouseButton(_mouseBtn) //点击左键或者拖动
                    || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    if (Input.mousePosition.x > Screen.width || Input.mousePosition.x < 0
                     || Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height)
                        break;
                       
                    if (!_isPlane)
                    {
                        // Same depth projection as the world frame, but the target is then
                        // expressed in the object's own local coordinates.
                        float obj_distance = _camera.WorldToScreenPoint(_moveTrans.position).z;
                        Vector3 curPosition = _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, obj_distance));
                        // Local coordinates of the offset target; InverseTransformPoint includes
                        // the object's scale, and TransformPoint below reverses it.
                        Vector3 screen_offset = _moveTrans.InverseTransformPoint(curPosition + offset);
                        if (_move == MoveMode.X)
                        {
                            // Keeping only the local x and zeroing y and z moves the pivot along
                            // its own x axis, since the local origin is the pivot itself. E.g. a
                            // target at local (2,1,0) moves the object two local units along x.
                            Vector3 temp_pos = _moveTrans.TransformPoint(new Vector3(screen_offset.x, 0, 0));
                            _moveTrans.position = new Vector3(temp_pos.x, temp_pos.y, temp_pos.z);
                        }
                        else if (_move == MoveMode.Y)
                        {
                            Vector3 temp_pos = _moveTrans.TransformPoint(new Vector3(0, screen_offset.y, 0));
                            _moveTrans.position = new Vector3(temp_pos.x, temp_pos.y, temp_pos.z);
                        }
                        else if (_move == MoveMode.Z)
                        {
                            Vector3 temp_pos = _moveTrans.TransformPoint(new Vector3(0, 0, screen_offset.z));
                            _moveTrans.position = new Vector3(temp_pos.x, temp_pos.y, temp_pos.z);
                        }
                    }
                    else
                    {
                        // Makes the drag plane follow the dragged object's own axes. _moveRef
                        // keeps this value after the drag ends.
                        _moveRef = _moveTrans;
                        Ray ray = _camera.ScreenPointToRay(Input.mousePosition); //获取鼠标位置处的射线
                        float temp = 1.0f;
                        // The ray direction is put into the reference's local axes, so the
                        // parallel check and the intersection are done against the local plane.
                        Vector3 direction = _moveRef.InverseTransformVector(ray.direction);
                        if (_move == MoveMode.XY)
                        {
                            if (Mathf.Abs(direction.z) > EPSILON) //射线与直线不平行
                            {
                                // The grab offset is added to the ray origin in world space before
                                // converting, so the intersection is shifted by the same offset as
                                // in the world frame.
                                Vector3 local_origin = _moveRef.InverseTransformPoint(ray.origin + offset);
                                Vector3 default_pos = _moveRef.InverseTransformPoint(_moveTrans.position);

                                // Same ray-plane parameter as in the world frame, but on the local
                                // z through the object's current local position; the result is
                                // converted back to world space below.
                                temp = (default_pos.z - local_origin.z) / direction.z;
                                Vector3 temp_pos = new Vector3(local_origin.x + direction.x * temp, local_origin.y + direction.y * temp, default_pos.z);
                                _moveTrans.position = _moveRef.TransformPoint(temp_pos);
                            }
                        }
                        else if (_move == MoveMode.XZ)
                        {
                            if (Mathf.Abs(direction.y) > EPSILON) //射线与直线不平行
                            {
                                Vector3 local_origin = _moveRef.InverseTransformPoint(ray.origin + offset);
                                Vector3 default_pos = _moveRef.InverseTransformPoint(_moveTrans.position);

                                temp = (default_pos.y - local_origin.y) / direction.y;
                                Vector3 temp_pos = new Vector3(local_origin.x + direction.x * temp, default_pos.y, local_origin.z + direction.z * temp);
                                _moveTrans.position = _moveRef.TransformPoint(temp_pos);
                            }
                        }
                        else if (_move == MoveMode.YZ)
                        {
                            if (Mathf.Abs(direction.x) > EPSILON) //射线与直线不平行
                            {
                                Vector3 local_origin = _moveRef.InverseTransformPoint(ray.origin + offset);
                                Vector3 default_pos = _moveRef.InverseTransformPoint(_moveTrans.position);

                                temp = (default_pos.x - local_origin.x) / direction.x;
                                Vector3 temp_pos = new Vector3(default_pos.x, local_origin.y + direction.y * temp, local_origin.z + direction.z * temp);
                                _moveTrans.position = _moveRef.TransformPoint(temp_pos);
                            }
                        }
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
            else if (_choose == ChooseMode.SomeObject) //当chooseMode某些物体
            {
                // The helper is aligned once per drag to the reference's rotation and placed at
                // the object's starting position. Single-axis moves therefore stay on a line
                // through that start point, parallel to the reference's axis.
                _dragHelp.rotation = _moveRef.rotation;
                _dragHelp.position = origin; //设为原始坐标
                while (Input.GetMouseButton(_mouseBtn) //点击左键或者拖动
                    || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    if (Input.mousePosition.x > Screen.width || Input.mousePosition.x < 0
                     || Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height)
                        break;

                    if (!_isPlane)
                    {
                        float obj_distance = _camera.WorldToScreenPoint(_moveTrans.position).z;
                        Vector3 curPosition = _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, obj_distance));
                        // Target in the helper's frame; the helper has no parent here, so its axes
                        // are the reference's rotation without scale.
                        Vector3 screen_offset = _dragHelp.InverseTransformPoint(curPosition + offset);

                        if (_move == MoveMode.X)
                        {
                            // Zeroing the other two components projects the target onto the
                            // helper's x axis through the drag origin, whatever the object's own
                            // rotation.
                            _moveTrans.position = _dragHelp.TransformPoint(new Vector3(screen_offset.x, 0, 0));
                        }
                        else if (_move == MoveMode.Y)
                        {
                            _moveTrans.position = _dragHelp.TransformPoint(new Vector3(0, screen_offset.y, 0));
                        }
                        else if (_move == MoveMode.Z)
                        {
                            _moveTrans.position = _dragHelp.TransformPoint(new Vector3(0, 0, screen_offset.z));
                        }
                    }
                    else
                    {
                        Ray ray = _camera.ScreenPointToRay(Input.mousePosition); //获取鼠标位置处的射线
                        float temp = 1.0f;
                        // Plane drags use _moveRef directly rather than the helper, so the plane
                        // passes through the object's current position, parallel to the
                        // reference's local plane, and the reference's scale enters the local
                        // coordinates.
                        Vector3 direction = _moveRef.InverseTransformVector(ray.direction);
                        if (_move == MoveMode.XY)
                        {
                            if (Mathf.Abs(direction.z) > EPSILON)
                            {
                                Vector3 local_origin = _moveRef.InverseTransformPoint(ray.origin + offset);
                                Vector3 default_pos = _moveRef.InverseTransformPoint(_moveTrans.position);

                                temp = (default_pos.z - local_origin.z) / direction.z;
                                Vector3 temp_pos = new Vector3(local_origin.x + direction.x * temp, local_origin.y + direction.y * temp, default_pos.z);
                                _moveTrans.position = _moveRef.TransformPoint(temp_pos);
                            }
                        }
                        else if (_move == MoveMode.XZ)
                        {
                            if (Mathf.Abs(direction.y) > EPSILON)
                            {
                                Vector3 local_origin = _moveRef.InverseTransformPoint(ray.origin + offset);
                                Vector3 default_pos = _moveRef.InverseTransformPoint(_moveTrans.position);

                                temp = (default_pos.y - local_origin.y) / direction.y;
                                Vector3 temp_pos = new Vector3(local_origin.x + direction.x * temp, default_pos.y, local_origin.z + direction.z * temp);
                                _moveTrans.position = _moveRef.TransformPoint(temp_pos);
                            }
                        }
                        else if (_move == MoveMode.YZ)
                        {
                            if (Mathf.Abs(direction.x) > EPSILON)
                            {
                                Vector3 local_origin = _moveRef.InverseTransformPoint(ray.origin + offset);
                                Vector3 default_pos = _moveRef.InverseTransformPoint(_moveTrans.position);

                                temp = (default_pos.x - local_origin.x) / direction.x;
                                Vector3 temp_pos = new Vector3(default_pos.x, local_origin.y + direction.y * temp, local_origin.z + direction.z * temp);
                                _moveTrans.position = _moveRef.TransformPoint(temp_pos);
                            }
                        }
                    };
                    yield return new WaitForEndOfFrame();
                }
            }
            else if (_choose == ChooseMode.Free) //自由（不受坐标约束，平移的实现参考官方文档http://docs.unity3d.com/ScriptReference/Camera.ScreenPointToRay.html）
            {
                while (Input.GetMouseButton(_mouseBtn) //点击左键或者拖动
                    || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    if (Input.mousePosition.x > Screen.width || Input.mousePosition.x < 0
                     || Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height)
                        break;

                    // Reuses the depth captured at the press, so the object keeps its camera
                    // distance while following the cursor in all directions the screen allows.
                    Vector3 curPosition = _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screen_space.z));
                    // Adding the press offset keeps the grabbed point under the cursor, as in the
                    // offset computed in Update.
                    _moveTrans.position = curPosition + offset;

                    yield return new WaitForEndOfFrame();
                }
            }

            // Ends the coroutine one frame after the loop exits; movement has already stopped by
            // then.
            yield return null;
        }
        #endregion

        #region bool 射线碰撞检测（用于鼠标拖拽事件）
        /// <summary>
        /// Casts from the active camera through the mouse position and considers only the first
        /// collider hit. If that collider is filtered out, nothing behind it is tried. On success
        /// it stores the collider's own transform, which may be a child rather than the object at
        /// the top of its hierarchy, and returns true.
        /// </summary>
        bool RayCast()
        {
            
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // With no limit given, Physics.Raycast uses unlimited distance and the default layer
            // mask.
            if (Physics.Raycast(ray, out hit) && hit.collider != null)//可以检测到物体
            {
                if (_filter) //鼠标拖拽事件过滤器不为空，则进行过滤筛选
                {

                    // Tag mode compares the collider's tag against the stored list; name mode
                    // compares the collider object's name. Both are exact, case-sensitive list
                    // lookups.
                    if (_isTag) //过滤条件为标签
                    {
                        if (_include) //包括类型的包括
                        {
                            if (_filterName.Contains(hit.collider.tag))
                            {
                                _moveTrans = hit.collider.transform;
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Exclude mode accepts every hit whose tag is not listed; e.g. with
                            // "Floor" excluded, a Box-tagged hit can be dragged, but a
                            // Floor-tagged one blocks the press.
                            if (!_filterName.Contains(hit.collider.tag))
                            {
                                _moveTrans = hit.collider.transform;
                                return true;
                            }
                            else
                            {
                                return false; //排除的不执行
                            }
                        }
                    }
                    else //过滤条件为物体名
                    {
                        if (_include) //包括类型的包括
                        {
                            if (_filterName.Contains(hit.collider.name))
                            {
                                _moveTrans = hit.collider.transform;
                                return true;
                            }
                            else
                            {
                                return false; 
                            }
                        }
                        else
                        {
                            if (!_filterName.Contains(hit.collider.name))
                            {
                                _moveTrans = hit.collider.transform;
                                return true;
                            }
                            else
                            {
                                return false; //排除的不执行
                            }
                        }
                    }
                }
                else
                {
                    // Without a filter, any collider under the cursor can be dragged, including
                    // static scenery.
                    _moveTrans = hit.collider.transform;
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
