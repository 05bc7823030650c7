/*
 * Scene action that copies a GameObject's rotation angle into a shared BlueVar while its bool
 * switch is on. ParaParser resolves four parameters in order: the target object, the space (self,
 * world or a reference object), the axis (x, y, z or vector3) and the *-prefixed output variable,
 * whose type must match the axis. Init reads the switch and takes a reading at once. Active only
 * updates the switch, and OnUpdate repeats the reading through DoGetAngle each time it is called.
 * Every reading passes through AngleLimit, so negative values are moved up by whole turns.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_GetAngle : BlueActionBehaviour
    {
        /// <summary>
        /// Self reads local Euler angles, World reads world Euler angles, and Ref reads angles
        /// relative to the reference object _ref.
        /// </summary>
        enum AngleSpace
        {
            World,
            Self,
            Ref
        }

        /// <summary>
        /// 0, 1 and 2 select x, y and z and write _angleValue; 3 selects the whole vector and
        /// writes _angleVec instead.
        /// </summary>
        int _axis;

        bool _switch;

        /// <summary>
        /// Output holders; ParaParser swaps the matching one for the user's shared BlueVar, so each
        /// reading is written into that variable.
        /// </summary>
        BlueFloat _angleValue = new BlueFloat(0);

        BlueVector3 _angleVec = new BlueVector3();

        AngleSpace _space = AngleSpace.Self;

        BlueGameObject _tran = new BlueGameObject();

        /// <summary>
        /// Reference object for the Ref space. It is either the shared BlueGameObject variable
        /// itself or this action's own holder, filled from a name once at parse time.
        /// </summary>
        BlueGameObject _ref = new BlueGameObject();

        public Blue_Action_GetAngle()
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
            // Reading immediately means the output is already set on the frame the action is
            // triggered.
            OnUpdate();
        }


        /// <summary>
        /// 激活
        /// </summary>
        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if(_switch)
                DoGetAngle();
        }

        private void DoGetAngle()
        {
            if(_tran.Value != null)
            {
                if(_space == AngleSpace.Self)
                {
                    if(_axis == 0)
                        _angleValue.Value = AngleLimit(_tran.Value.transform.localEulerAngles.x);
                    else if(_axis == 1)
                        _angleValue.Value = AngleLimit(_tran.Value.transform.localEulerAngles.y);
                    else if(_axis == 2)
                        _angleValue.Value = AngleLimit(_tran.Value.transform.localEulerAngles.z);
                    else
                        _angleVec.Value = VectorAngleLimit(_tran.Value.transform.localEulerAngles);
                }
                else if(_space == AngleSpace.World)
                {
                    if(_axis == 0)
                        _angleValue.Value = AngleLimit(_tran.Value.transform.eulerAngles.x);
                    else if(_axis == 1)
                        _angleValue.Value = AngleLimit(_tran.Value.transform.eulerAngles.y);
                    else if(_axis == 2)
                        _angleValue.Value = AngleLimit(_tran.Value.transform.eulerAngles.z);
                    else
                        _angleVec.Value = VectorAngleLimit(_tran.Value.transform.eulerAngles);
                }
                else if(_ref.Value != null)
                {
                    // The target's world rotation is expressed in the reference object's space,
                    // giving the rotation relative to the reference without touching the hierarchy.
                    var localAngles = (Quaternion.Inverse(_ref.Value.transform.rotation) * _tran.Value.transform.rotation).eulerAngles;

                    if(_axis == 0)
                        _angleValue.Value = AngleLimit(localAngles.x);
                    else if(_axis == 1)
                        _angleValue.Value = AngleLimit(localAngles.y);
                    else if(_axis == 2)
                        _angleValue.Value = AngleLimit(localAngles.z);
                    else
                        _angleVec.Value = VectorAngleLimit(localAngles);
                }
            }
        }

        /// <summary>
        /// Wraps an angle by whole turns. Positive values keep the remainder after removing full
        /// 360s, e.g. 370 gives 10 and 720 gives 0. Negative values get one more turn than they lie
        /// below zero, e.g. -30 gives 330 and -400 (integer 1) gives -400 + 720 = 320. Results
        /// within float tolerance of zero are snapped to exactly 0.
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
        /// Applies AngleLimit to each component and sets any component that is approximately zero
        /// to exactly 0, e.g. (370, -30, 0) becomes (10, 330, 0).
        /// </summary>
        private Vector3 VectorAngleLimit(Vector3 vec)
        {
            var v = Vector3.zero;
            v.Set(AngleLimit(vec.x), AngleLimit(vec.y), AngleLimit(vec.z));
            if(Mathf.Approximately(v.x, 0))
                v.Set(0f, v.y, v.z);
            if(Mathf.Approximately(v.y, 0))
                v.Set(v.x, 0f, v.z);
            if(Mathf.Approximately(v.z, 0))
                v.Set(v.x, v.y, 0f);
            return v;
        }

        /// <summary>
        /// Returns false on the first bad parameter after logging it, so fields set before that
        /// point may already have been changed.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length != 4)
            {
                Debug.LogError("GET_ANGLE|获取角度 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            //解析GameObject
            if(para_array[0].StartsWith("*"))
            {
                // A * prefix names a BlueVar; the target then shares that variable, and a cast
                // failure means it holds another type.
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if(_tran.Value == null)
            {
                Debug.LogError("GET_ANGLE|获取角度 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //解析空间
            if(para_array[1].ToLower() == "self" || para_array[1] == "自身")
            {
                _space = AngleSpace.Self;
            }
            else if(para_array[1].ToLower() == "world" || para_array[1] == "世界")
            {
                _space = AngleSpace.World;
            }
            else
            {
                _space = AngleSpace.Ref;

                if(para_array[1].StartsWith("*"))
                {
                    if(BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        var b_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // An exact type check. A BlueGameObject variable is shared as the
                        // reference. A BlueString variable's text is used as an object name and
                        // looked up once now, so later changes to the string are not followed.
                        if(b_var.GetType() == typeof(BlueGameObject))
                        {
                            _ref = b_var as BlueGameObject;
                            if(_ref.Value == null)
                            {
                                Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[1] + "，该BlueGameObject变量值是null，没有参考物体！");
                                return false;
                            }
                        }
                        else if(b_var.GetType() == typeof(BlueString))
                        {
                            _ref.Value = GameObjectTools.FindGameObject((b_var as BlueString).Value);
                            if(_ref.Value == null)
                            {
                                Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[1] + "，该BlueString变量值为："
                                    + (b_var as BlueString).Value + "，场景中没有该参考物体！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型或者BlueString类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    _ref.Value = GameObjectTools.FindGameObject(para_array[1]);

                    if(_ref.Value == null)
                    {
                        Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[1] + "，场景中没有该参考物体！");
                        return false;
                    }
                }
            }

            //解析轴的参数
            if(para_array[2].ToLower() == "x")
            {
                _axis = 0;
            }
            else if(para_array[2].ToLower() == "y")
            {
                _axis = 1;
            }
            else if(para_array[2].ToLower() == "z")
            {
                _axis = 2;
            }
            else if(para_array[2].ToLower() == "vector3")
            {
                _axis = 3;
            }
            else
            {
                Debug.LogError("GET_ANGLE|获取角度 响应参数格式错误，轴参数应为x、y、z或者vector3，当前为：" + para_array[2] + "，请检查！");
                return false;
            }


            //解析记录位置参数
            if(para_array[3].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    var b_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if(_axis != 3)
                    {
                        if(b_var.GetType() == typeof(BlueFloat))
                        {
                            _angleValue = b_var as BlueFloat;
                        }
                        else
                        {
                            Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if(b_var.GetType() == typeof(BlueVector3))
                        {
                            _angleVec = b_var as BlueVector3;
                        }
                        else
                        {
                            Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_ANGLE|获取角度 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_ANGLE|获取角度 响应参数格式错误，记录位置参数应为*开头的BlurVar变量，类型为float或者Vector3，当前填写为：" + para_array[3] + "，请检查！");
                return false;
            }

            return true;
        }
    }
}
