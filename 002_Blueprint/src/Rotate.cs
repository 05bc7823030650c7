/*
 * Rotates the object about a fixed world axis using the mouse wheel, while the left button is held
 * after pressing on it, and keeps the angle within optional limits. Initial seeds the angle from a
 * variable and may mark the object as moved only by its linked motions. Update then writes the
 * angle back to the variable. It also pushes each step into linked expressions and motions through
 * the MotionManager that Start looked up.
 */
using UnityEngine;
using System;
using Expression.impl;

public class Rotate : MonoBehaviour
{
    /// <summary>
    /// 控制是否旋转
    /// </summary>
    public bool _enable;
    
    private bool _isSelect;
    private bool _isMove;

    /// <summary>
    /// Holds the configured speed multiplied by 50.
    /// </summary>
    private float _rotateSpeed;

    /// <summary>
    /// 旋转的绝对角度
    /// </summary>
    private float _rotateAngle;

    private float _minRotateAngle;
    private float _maxRotateAngle;
    private Vector3 _rotateAxis;
    private string _returnValue;

    /// <summary>
    /// 初始角度
    /// </summary>
    public float originAngle;
    /// <summary>
    /// Uses the same '|'-joined 'motion~targets~expressions' segments as the drag component, and
    /// may begin with this object's own name.
    /// </summary>
    public string relatedMotion;

    /// <summary>
    /// 指示是否正在旋转
    /// </summary>
    public static bool isRotating = false;

    private MotionManager st_manager;

    /// <summary>
    /// 联动运动是否就是自身运动
    /// </summary>
    private bool exceptObj;
    void Start()
    {
        st_manager = FuncPara.Main_GameObject.GetComponent<MotionManager>();
    }

    /// <summary>
    /// 得到旋转的相对角度
    /// </summary>
    /// <returns></returns>
    public float getRotateAngle()
    {
        return _rotateAngle - originAngle;
    }

    public void Initial(Vector3 tmpRotateAxis, float tmpRotateSpeed, bool tmpIsWorld, float tmpMinAngle, float tmpMaxAngle, string tmpReturnValue, string tmpRelatedMotion)
    {
        _rotateAxis = tmpRotateAxis;
        // A configured speed of 1 turns 50 times the wheel axis value per second.
        _rotateSpeed = tmpRotateSpeed * 50;
        _minRotateAngle = tmpMinAngle;
        _maxRotateAngle = tmpMaxAngle;
        _returnValue = tmpReturnValue;

        // With no variable, the angle keeps its previous value (zero on a fresh component), and
        // that value becomes the origin.
        if (_returnValue != string.Empty)
        {
            _rotateAngle = (float)VariableManager.GetValue(tmpReturnValue);
        }
        
        originAngle = _rotateAngle;

        relatedMotion = tmpRelatedMotion;
        exceptObj = false;
        // When the first '|' segment equals the object's name, that segment and its '|' are
        // removed and the object itself is not rotated. For example, name 'Valve' with
        // 'Valve|M1~...' leaves 'M1~...'. The name must be followed by '|'.
        string[] splits = relatedMotion.Split('|');
        if(splits[0] == gameObject.name)
        {
            relatedMotion = relatedMotion.Substring(gameObject.name.Length + 1);
            Debug.Log("旋转触发时本身不单独旋转：" + gameObject.name + ",关联运动" + relatedMotion);
            exceptObj = true;
        }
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
                    isRotating = true;
                }
            }
            // Releasing the button ends the turn even if the cursor has moved off the object.
            if (Input.GetMouseButtonUp(0))
            {
                _isMove = false;
                isRotating = false;
            }

            if (_isMove)
            {
                // Only the wheel turns the object; mouse movement has no effect, and frames
                // without wheel input change nothing.
                if (Input.GetAxis("Mouse ScrollWheel") != 0)
                {
                    float tmpTargetAngle = Input.GetAxis("Mouse ScrollWheel") * _rotateSpeed * Time.deltaTime;
                    // Clamps the step to the range. With angle 80, range 0 to 90 and step 15, the
                    // step becomes 10 and the angle reaches 90. When both limits are zero there is
                    // no limit.
                    if (_minRotateAngle != 0 || _maxRotateAngle != 0)
                    {
                        if (_rotateAngle + tmpTargetAngle < _minRotateAngle)
                        {
                            tmpTargetAngle = _minRotateAngle - _rotateAngle;
                        }
                        else if (_rotateAngle + tmpTargetAngle > _maxRotateAngle)
                        {
                            tmpTargetAngle = _maxRotateAngle - _rotateAngle;
                        }
                    }
                    if(!exceptObj)
                    {
                        gameObject.transform.Rotate(_rotateAxis * tmpTargetAngle, Space.World);
                    }

                    // The angle is tracked even when the object itself is not rotated, so the
                    // variable and the linked expressions still see each step.
                    _rotateAngle = _rotateAngle + tmpTargetAngle;
                    if (_returnValue != string.Empty)
                    {
                        VariableManager.SetValue(_returnValue, _rotateAngle, true);
                    }
                    if (relatedMotion != string.Empty)
                    {
                        // For this one object name the linked text is not parsed. Instead, a fixed
                        // scene object turns about its X axis by the raw wheel value times 0.5 per
                        // second, not by the clamped step.
                        if(gameObject.name == "QZY_112")//天平
                        {
                            GameObject tmpGameObject = GameObject.Find("QZY_Rotate02");
                            tmpGameObject.transform.RotateAround(tmpGameObject.transform.position, new Vector3(1, 0, 0), Input.GetAxis("Mouse ScrollWheel") * 0.5f * Time.deltaTime);
                        }
                        else
                        {
                            string[] splitRelatedMotions = relatedMotion.Split('|');
                            for (int j = 0; j < splitRelatedMotions.Length; j++)
                            {
                                string[] splitRelatedMotion = splitRelatedMotions[j].Split('~');
                                if (tmpTargetAngle != 0)
                                {
                                    string[] splitOpps = splitRelatedMotion[1].Split(',');
                                    string[] splitRelatedMotionUnits = splitRelatedMotion[2].Split(',');
                                    for (int k = 0; k < splitOpps.Length; k++)
                                    {
                                        // '$' plus the variable name is replaced by this frame's
                                        // angle step. With variable a, step 2 and '$a/4', the
                                        // expression becomes '2/4', and the target's first
                                        // character is dropped to get the variable to set.
                                        if (splitOpps[k] != string.Empty)
                                        {
                                            //旋转过程中关联的单元
                                            string tmpRelatedTmpFuncPara = splitRelatedMotionUnits[k].Replace("$" + _returnValue, tmpTargetAngle.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            float tmpValue = 0f;
                                            // Reuses the shared TmpTmp slot, so each result is
                                            // read before the next expression overwrites it.
                                            if (!ExpressionManager.IsCreatedExpression("TmpTmp"))
                                            {
                                                ExpressionManager.CreateExpression("TmpTmp", tmpRelatedTmpFuncPara);
                                            }
                                            else
                                            {
                                                ExpressionManager.ChangeExpression("TmpTmp", tmpRelatedTmpFuncPara);
                                            }
                                            tmpValue = float.Parse(ExpressionManager.GetValue("TmpTmp").ToString());
                                            ExpressionManager.ChangeValue(splitOpps[k].Substring(1), tmpValue);
                                        }
                                    }
                                    st_manager.StartCoroutine(st_manager.SynchronizedMotions(splitRelatedMotion[0]));//启动协程，让联动运动等前一个旋转运动完全完成后，再启动
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void OnGUI()
    {
    }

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
        }
    }
}
