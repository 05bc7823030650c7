/*
 * Scene action that keeps a signed running total of how far a GameObject has turned around one of
 * its own axes, and writes it into a shared BlueFloat. ParaParser resolves the target and creates
 * an extra reference GameObject under the target's parent, holding a copy of its pose. It then
 * reads the axis, the output variable and an optional start value. When the switch is true, Init
 * and Active reset the total to the start value and resynchronise the reference. Update adds the
 * signed angle between a direction on the target and the same direction on the reference, then
 * moves the reference to the current rotation. OnDestroy removes the reference object.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_GetAngleDiff : BlueActionBehaviour
    {
        bool _switch;
        int _axis;
        /// <summary>
        /// Snapshot of the target's rotation from the last accumulation step; created in ParaParser
        /// and destroyed in OnDestroy.
        /// </summary>
        GameObject _refObj;
        BlueGameObject _tran = new BlueGameObject();
        BlueFloat _angleValue = new BlueFloat(0);
        /// <summary>
        /// Start value for the total. It is either a shared BlueFloat given with * or this action's
        /// own holder set from a literal, and defaults to 0 when there are three parameters.
        /// </summary>
        BlueFloat _initialValue = new BlueFloat(0);

        Vector3 _currentVec = Vector3.zero;
        Vector3 _axisVec = Vector3.up;
        Vector3 _backupVec = Vector3.zero;
        /// <summary>
        /// The target's local Euler angles at the last step, used to skip frames with no rotation
        /// change.
        /// </summary>
        Vector3 _lastVec = Vector3.zero;

        public Blue_Action_GetAngleDiff()
            : base()
        {
            AddType(typeof(bool));
        }

        /// <summary>
        /// 响应初始化
        /// </summary>
        /// <param name="state_variable">触发时候传递状态变量到响应
        /// 注意state_variable为事件该帧产生（即第一次进入该帧时有效）
        /// </param>
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            if(_switch)
            {
                // Resets the total and aligns the reference with the target's current pose, so
                // turns made while the switch was off are not counted.
                _angleValue.Value = _initialValue.Value;
                _refObj.transform.eulerAngles = _tran.Value.transform.eulerAngles;
                _refObj.transform.position = _tran.Value.transform.position;
                _refObj.transform.parent = _tran.Value.transform.parent;
                _lastVec = _tran.Value.transform.localEulerAngles;
            }
        }


        /// <summary>
        /// 激活
        /// </summary>
        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            if(_switch)
            {
                _angleValue.Value = _initialValue.Value;
                _refObj.transform.eulerAngles = _tran.Value.transform.eulerAngles;
                _refObj.transform.position = _tran.Value.transform.position;
                _refObj.transform.parent = _tran.Value.transform.parent;
                _lastVec = _tran.Value.transform.localEulerAngles;
            }
        }

        public void Update()
        {
            if(_switch && _tran.Value != null)
            {
                //如果没有旋转改变，跳出，减少计算
                if(Vector3.Magnitude(_lastVec - _tran.Value.transform.localEulerAngles) < Mathf.Epsilon)
                    return;
                _currentVec = CurrentVector(_tran.Value, _axis);
                _axisVec = CurrentAxis(_tran.Value, _axis);
                _backupVec = CurrentVector(_refObj, _axis);
                // The sign comes from the cross product of the old and new direction, projected on
                // the rotation axis. It is positive when that product points along the axis and
                // negative when it points against it, and nothing is added when it is about zero.
                // Vector3.Angle is never negative and at most 180, so each frame counts as the
                // shorter turn; for example, a frame turn of 5 degrees about the axis adds or
                // subtracts 5.
                var direction = Vector3.Dot(Vector3.Cross(_backupVec, _currentVec), _axisVec);
                var angleDiff = Mathf.Abs(Vector3.Angle(_currentVec, _backupVec));

                if(Mathf.Approximately(direction, 0))
                {
                }
                else if(direction > 0)
                {
                    _angleValue.Value += angleDiff;
                }
                else
                {
                    _angleValue.Value -= angleDiff;
                }

                if(Mathf.Approximately(_angleValue.Value, 0))
                    _angleValue.Value = 0;

                // Only the rotation is copied back to the reference, so the next frame measures
                // from this orientation and many small steps can add up past 360.
                _refObj.transform.eulerAngles = _tran.Value.transform.eulerAngles;
                _lastVec = _tran.Value.transform.localEulerAngles;
            }
        }

        void OnDestroy()
        {
            if(_refObj != null)
                Object.Destroy(_refObj);
        }

        private float CurrentAngle(GameObject obj, Space space, int axis)
        {
            if(obj != null)
            {
                if(axis == 0)
                {
                    if(space == Space.Self)
                        return AngleLimit(obj.transform.localEulerAngles.x);
                    return AngleLimit(obj.transform.eulerAngles.x);
                }
                else if(axis == 1)
                {
                    if(space == Space.Self)
                        return AngleLimit(obj.transform.localEulerAngles.y);
                    return AngleLimit(obj.transform.eulerAngles.y);
                }
                else
                {
                    if(space == Space.Self)
                        return AngleLimit(obj.transform.localEulerAngles.z);
                    return AngleLimit(obj.transform.eulerAngles.z);
                }
            }
            return 0;
        }

        /// <summary>
        /// Same wrapping as in the angle reader: 370 gives 10, -30 gives 330.
        /// </summary>
        private float AngleLimit(float angle)
        {
            float newAngle = 0f;
            if(Mathf.Approximately(angle, 0))
                return 0f;
            if(angle > 0)
            {
                int integer = (int)(angle / 360);
                if(integer > 0)
                {
                    newAngle = angle - 360 * integer;
                }
                else
                {
                    newAngle = angle;
                }
            }
            else
            {
                int integer = (int)(angle / -360);
                newAngle = angle + 360 * (integer + 1);
            }

            if(Mathf.Approximately(newAngle, 0))
                newAngle = 0;
            return newAngle;
        }

        /// <summary>
        /// Picks the world-space direction whose turn is measured: the target's up for x and z, and
        /// its right for y. Each is perpendicular to the matching axis from CurrentAxis, so a pure
        /// turn about that axis changes its direction by the full turn angle.
        /// </summary>
        public Vector3 CurrentVector(GameObject obj, int axis)
        {
            if(axis == 0)
                return obj.transform.TransformDirection(Vector3.up);
            else if(axis == 1)
                return obj.transform.TransformDirection(Vector3.right);
            return obj.transform.TransformDirection(Vector3.up);
        }

        /// <summary>
        /// Returns the target's own right, up or forward axis in world space for x, y and z; it is
        /// used only for the sign of each step.
        /// </summary>
        public Vector3 CurrentAxis(GameObject obj, int axis)
        {
            if(axis == 0)
                return obj.transform.TransformDirection(Vector3.right);
            else if(axis == 1)
                return obj.transform.TransformDirection(Vector3.up);
            return obj.transform.TransformDirection(Vector3.forward);
        }

        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length != 3 && para_array.Length != 4)
            {
                Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应需要3个或4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            //解析GameObject
            if(para_array[0].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if(_tran.Value == null)
            {
                Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            // The reference object is created here, once the target is known, and shares the
            // target's parent so both start with the same pose.
            _refObj = new GameObject("___REF_ANGLE_DIFF__ " + _tran.Value.name);
            _refObj.transform.position = _tran.Value.transform.position;
            _refObj.transform.eulerAngles = _tran.Value.transform.eulerAngles;
            _refObj.transform.parent = _tran.Value.transform.parent;



            //解析轴的参数
            if(para_array[1].ToLower() == "x")
            {
                _axis = 0;
            }
            else if(para_array[1].ToLower() == "y")
            {
                _axis = 1;
            }
            else if(para_array[1].ToLower() == "z")
            {
                _axis = 2;
            }
            else
            {
                Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应参数格式错误，轴参数应为x、y或者z，当前为：" + para_array[1] + "，请检查！");
                return false;
            }


            //解析记录位置参数
            if(para_array[2].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    var b_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));

                    if(b_var.GetType() == typeof(BlueFloat))
                    {
                        _angleValue = b_var as BlueFloat;
                    }
                    else
                    {
                        Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应参数格式错误，记录位置参数应为*开头的BlurVar变量，类型为float，当前填写为：" + para_array[2] + "，请检查！");
                return false;
            }

            //解析初始值的参数
            if(para_array.Length == 4)
            {
                if(para_array[3].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[3].Substring(1)))
                    {
                        var b_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                        if(b_var.GetType() == typeof(BlueFloat))
                        {
                            _initialValue = b_var as BlueFloat;
                        }
                        else
                        {
                            Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        _initialValue.Value = float.Parse(para_array[3]);
                    }
                    catch
                    {
                        Debug.LogError("GET_ANGLE_DIFF|获取角度差值 响应参数格式错误，应为float类型，当前填写为：" + para_array[3] + "，请检查！");
                        return false;
                    }
                }
            }
            else
            {
                _initialValue.Value = 0;
            }
            return true;
        }
    }
}
