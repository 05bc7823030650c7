/*
 * Drags the object with the left mouse button once the cursor is over it, either freely in the
 * camera's screen plane or projected onto configured directions. Initial must run before dragging,
 * because it fetches the camera, copies the directions and limits, and seeds the running distance
 * from a named variable. On each frame of a drag, Update turns the mouse delta into a distance and
 * clamps it. It then moves the transform and writes the total back to the variable. Finally it
 * pushes the step into linked expressions and starts linked motions through the MotionManager that
 * Start looked up.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Expression.impl;

public class Move : MonoBehaviour
{
    /// <summary>
    /// 控制是否移动
    /// </summary>
    public bool _enable;
    /// <summary>
    /// Set while the cursor is over the collider. It is needed only to start a drag, not to keep
    /// one going.
    /// </summary>
    private bool _isSelect;
    private bool _isMove;
    /// <summary>
    /// Holds the previous frame's mouse position. Zero in both means there is no previous sample,
    /// so the first frame of a drag only records the position.
    /// </summary>
    private float _oldX;//初始 x坐标
    private float _oldY;//原来y坐标
    /// <summary>
    /// Chooses whether constrained moves use world axes or the object's local axes. The free-plane
    /// move always uses world space.
    /// </summary>
    private bool _isWorld;//value for position or rotation
	private Camera mainCamera;
    /// <summary>
    /// Name of the variable that mirrors the travelled distance. When it is empty, nothing is read
    /// or written.
    /// </summary>
    private string _returnValue;

    /// <summary>
    /// 平移的方向
    /// </summary>
    private List<Vector3> _moveDirections = new List<Vector3>();

    /// <summary>
    /// 移动的速度
    /// </summary>
    private float _moveSpeed = 0.1f;

    /// <summary>
    /// 平移的距离（总）
    /// </summary>
    private float _moveDistance;

    /// <summary>
    /// Clamp range for the running distance. When both are zero, no clamping is applied.
    /// </summary>
    private float _minMoveDistance;
    private float _maxMoveDistance;

    /// <summary>
    /// 初始平移的距离
    /// </summary>
    public float _originDistance;

    /// <summary>
    /// 关联运动
    /// </summary>
    public string _relatedMotion;

    private MotionManager st_manager;
    void Start()
    {
        st_manager = FuncPara.Main_GameObject.GetComponent<MotionManager>();
    }

    /// <summary>
    /// 得到运动的绝对距离
    /// </summary>
    /// <returns></returns>
    public float getMoveDistance()
    {
        // Distance travelled since Initial, because _originDistance holds the starting value. For
        // example, a start of 2 and a current total of 3.5 give 1.5.
        return _moveDistance - _originDistance;
    }

    public void Initial(List<Vector3> tmpMoveDirections, float tmpMoveSpeed, bool tmpIsWorld, float minValue, float maxValue, string tmpReturnValue, string tmpRelatedMotion)
    {
		// The camera is taken only here, so a later change of focus camera has no effect until
		// Initial runs again.
		mainCamera = CameraObserver.FocusCamera.GetComponent<Camera> ();
        // Directions are copied one by one, so later edits to the caller's list do not affect this
        // object.
        _moveDirections.Clear();
        for (int i = 0; i < tmpMoveDirections.Count; i++)
        {
            _moveDirections.Add(tmpMoveDirections[i]);
        }
        _moveSpeed = tmpMoveSpeed;
        _isWorld = tmpIsWorld;
        _minMoveDistance = minValue;
        _maxMoveDistance = maxValue;
        _returnValue = tmpReturnValue;

        // With no variable, the running distance keeps its previous value (zero on a fresh
        // component), and that value becomes the origin.
        if (_returnValue != string.Empty)
        {
            _moveDistance = (float)VariableManager.GetValue(tmpReturnValue);
        }
        _originDistance = _moveDistance;
        _relatedMotion = tmpRelatedMotion;
    }

    void Update()
    {
        if (_enable)
        {
            if (_isSelect)
            {
                if (Input.GetMouseButton(0))
                {
                    _isMove = true;
                }
            }
            // Releasing the button ends the drag even if the cursor has left the object. Zeroing
            // the previous position makes the next drag skip its first delta.
            if (Input.GetMouseButtonUp(0))
            {
                _isMove = false;
                _oldX = 0;
                _oldY = 0;
            }
            if (_isMove)
            {
                float x = Input.mousePosition.x;
                float y = Input.mousePosition.y;
                // A cursor at exactly (0,0) looks the same as having no sample, so that frame's
                // delta is skipped.
                if (_oldX != 0 || _oldY != 0)
                {

                    // With no directions, the object follows the cursor in the camera's right/up
                    // plane, scaled by speed and frame time. This path has no limits and no
                    // variable update.
                    if (_moveDirections == null || _moveDirections.Count == 0)
                    {
                        Vector3 X = mainCamera.transform.right;
                        gameObject.transform.Translate(X * (x - _oldX) * Time.deltaTime * _moveSpeed, Space.World);
                        Vector3 Y = mainCamera.transform.up;
                        gameObject.transform.Translate(Y * (y - _oldY) * Time.deltaTime * _moveSpeed, Space.World);
                    }
                    else
                    {
                        for (int i = 0; i < _moveDirections.Count; i++)
                        {
                            Vector3 X = mainCamera.transform.right;
                            // Projects the screen drag onto each direction: horizontal pixels run
                            // along camera right, vertical pixels along camera up, and both are
                            // dotted with the unit direction. For a direction equal to camera
                            // right, moving 20 pixels right at speed 0.1 gives 2 before the
                            // frame-time factor.
                            float horizontalAmount = Vector3.Dot(X.normalized * (x - _oldX) * _moveSpeed, _moveDirections[i].normalized);
                            Vector3 Y = mainCamera.transform.up;
                            float verticalAmount = Vector3.Dot(Y.normalized * (y - _oldY) * _moveSpeed, _moveDirections[i].normalized);
                            float tmpTargetDis = (horizontalAmount + verticalAmount) * Time.deltaTime;
                            // Clamps the step so the total stays in range. With a distance of 4, a
                            // range of 0 to 5 and a step of 2, the step becomes 1 and the total
                            // lands on 5.
                            if (_minMoveDistance != 0 || _maxMoveDistance != 0)
                            {
                                if (_moveDistance + tmpTargetDis < _minMoveDistance)
                                {
                                    tmpTargetDis = _minMoveDistance - _moveDistance;
                                }
                                else if (_moveDistance + tmpTargetDis > _maxMoveDistance)
                                {
                                    tmpTargetDis = _maxMoveDistance - _moveDistance;
                                }
                            }

                            if (!_isWorld)
                            {
                                gameObject.transform.Translate(_moveDirections[i].normalized * tmpTargetDis);
                            }
                            else
                            {
                                gameObject.transform.Translate(_moveDirections[i].normalized * tmpTargetDis, Space.World);
                            }
                            // The clamped step is added once per direction in the list, so every
                            // direction's step adds into the same total.
                            _moveDistance = _moveDistance + tmpTargetDis;
                            if (_returnValue != string.Empty)
                            {
                                VariableManager.SetValue(_returnValue, _moveDistance, true);
                            }

                            // The format is '|'-separated segments, each
                            // 'motion~targets~expressions'. Targets and expressions are comma
                            // lists paired by position.
                            if (_relatedMotion != string.Empty)
                            {
                                string[] splitRelatedMotions = _relatedMotion.Split('|');
                                for (int j = 0; j < splitRelatedMotions.Length; j++)
                                {
                                    string[] splitRelatedMotion = splitRelatedMotions[j].Split('~');
                                    // Linked updates run only when this frame actually moved, so a
                                    // step clamped to zero starts nothing.
                                    if (tmpTargetDis != 0)
                                    {
                                        string[] targetNames = splitRelatedMotion[1].Split(',');
                                        string[] splitRelatedMotionUnits = splitRelatedMotion[2].Split(',');
                                        for (int k = 0; k < targetNames.Length; k++)
                                        {
                                            if (targetNames[k] != string.Empty)
                                            {
                                                // '$' plus the variable name is replaced by this
                                                // frame's step. With variable x, step 0.5 and
                                                // expression '$x*2', the text becomes '0.5*2'.
                                                string expressionText = splitRelatedMotionUnits[k].Replace("$" + _returnValue, tmpTargetDis.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                float tmpValue = 0;
                                                // A single shared expression slot named TmpTmp is
                                                // created on first use and then rewritten, so each
                                                // result must be read before the next expression
                                                // replaces it.
                                                if (!ExpressionManager.IsCreatedExpression("TmpTmp"))
                                                {
                                                    ExpressionManager.CreateExpression("TmpTmp", expressionText);
                                                }
                                                else
                                                {
                                                    ExpressionManager.ChangeExpression("TmpTmp", expressionText);
                                                }
                                                tmpValue = float.Parse(ExpressionManager.GetValue("TmpTmp").ToString());
                                                // The target's first character is dropped to get the
                                                // name passed to ChangeValue, so '$a' sets a.
                                                ExpressionManager.ChangeValue(targetNames[k].Substring(1), tmpValue);
                                                Debug.Log(targetNames[k] + " 联动运动参数：" + tmpValue);
                                            }
                                        }
                                        // The first segment's motion name goes to
                                        // SynchronizedMotions as a coroutine on the manager. This
                                        // happens once per segment, per direction, on every frame
                                        // that moved.
                                        st_manager.StartCoroutine(st_manager.SynchronizedMotions(splitRelatedMotion[0]));
                                    }
                                }
                            }
                        }
                    }
                }
                _oldX = x;
                _oldY = y;
            }
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Hover is tracked only while the component is enabled. Disabling it during a hover leaves the
    /// last value in place.
    /// </summary>
    void OnMouseEnter()
    {
        if (_enable)
        {
            _isSelect = true;
        }
    }

    void OnMouseExit()
    {
        if (_enable)
        {
            _isSelect = false;
            Debug.Log("OnMouseExit");
        }
    }
}
