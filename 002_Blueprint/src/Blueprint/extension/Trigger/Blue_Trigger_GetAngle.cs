/*
 * Reads one Euler angle, or all three, from a scene object every frame and writes it into a named
 * script variable. The value is first brought into a range starting at 0. ParaParser runs first
 * and fixes the target object, the space, the axis and the output variable. The space is the
 * object's own axes, world axes or another object's axes. OnUpdate then calls DoGetAngle, which
 * reads the chosen angles and passes them through AngleLimit or VectorAngleLimit before writing.
 * For a reference space the object's rotation is taken relative to the reference's.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_Trigger_GetAngle : BlueViewBehaviour
    {
        /// <summary>
        /// Ref means the angles are measured against the axes of the object held in _ref.
        /// </summary>
        private enum AngleSpace
        {
            World,
            Self,
            Ref
        }

        /// <summary>
        /// 0, 1 and 2 pick x, y or z into _angleValue; any other value (ParaParser sets 3) writes
        /// all three into _angleVec.
        /// </summary>
        private int _axis;
        /// <summary>
        /// ParaParser replaces this default with the named BlueFloat, so OnUpdate writes into that
        /// bound variable.
        /// </summary>
        private BlueFloat _angleValue = new BlueFloat(0f);
        private BlueVector3 _angleVec = new BlueVector3();
        private AngleSpace _space = AngleSpace.Self;
        /// <summary>
        /// When the target parameter starts with "*" this becomes the bound BlueGameObject itself,
        /// so a later change of its Value changes which object is read.
        /// </summary>
        private BlueGameObject _target = new BlueGameObject();
        /// <summary>
        /// Reference object, read only when _space is Ref.
        /// </summary>
        private BlueGameObject _ref = new BlueGameObject();

        public override void OnUpdate()
        {
            DoGetAngle();
        }

        /// <summary>
        /// Does nothing while _target holds no object; the branch is chosen by _space, then by _axis,
        /// both fixed by ParaParser.
        /// </summary>
        void DoGetAngle()
        {
            if (_target.Value != null)
            {
                if (_space == AngleSpace.Self)
                {
                    if (_axis == 0)
                    {
                        _angleValue.Value = AngleLimit(_target.Value.transform.localEulerAngles.x);
                    }
                    else if (_axis == 1)
                    {
                        _angleValue.Value = AngleLimit(_target.Value.transform.localEulerAngles.y);
                    }
                    else if (_axis == 2)
                    {
                        _angleValue.Value = AngleLimit(_target.Value.transform.localEulerAngles.z);
                    }
                    else
                    {
                        _angleVec.Value = VectorAngleLimit(_target.Value.transform.localEulerAngles);
                    }
                }
                else if (_space == AngleSpace.World)
                {
                    if (_axis == 0)
                    {
                        _angleValue.Value = AngleLimit(_target.Value.transform.eulerAngles.x);
                    }
                    else if (_axis == 1)
                    {
                        _angleValue.Value = AngleLimit(_target.Value.transform.eulerAngles.y);
                    }
                    else if (_axis == 2)
                    {
                        _angleValue.Value = AngleLimit(_target.Value.transform.eulerAngles.z);
                    }
                    else
                    {
                        _angleVec.Value = VectorAngleLimit(_target.Value.transform.eulerAngles);
                    }
                }
                else
                {
                    // The target's world rotation is expressed in _ref's space, giving the
                    // rotation relative to _ref without touching the hierarchy.
                    if (_ref.Value == null)
                    {
                        return;
                    }
                    Vector3 localAngles = (Quaternion.Inverse(_ref.Value.transform.rotation) * _target.Value.transform.rotation).eulerAngles;
                    if (_axis == 0)
                    {
                        _angleValue.Value = AngleLimit(localAngles.x);
                    }
                    else if (_axis == 1)
                    {
                        _angleValue.Value = AngleLimit(localAngles.y);
                    }
                    else if (_axis == 2)
                    {
                        _angleValue.Value = AngleLimit(localAngles.z);
                    }
                    else
                    {
                        _angleVec.Value = VectorAngleLimit(localAngles);
                    }
                }
            }
        }

        /// <summary>
        /// Brings an angle into a range starting at 0 by adding or removing whole turns. Positive:
        /// 370 gives wholeTurns 1 and result 10; 725 gives 5; 200 stays 200. Negative: -30 gives wholeTurns 0
        /// and result -30 + 360 = 330; -400 gives wholeTurns 1 and result -400 + 720 = 320. Results
        /// within float tolerance of 0 are set to exactly 0.
        /// </summary>
        private float AngleLimit(float angle)
        {
            float result = 0f;
            if (Mathf.Approximately(angle, 0f))
            {
                return 0f;
            }
            else if (angle > 0)
            {
                // The int cast truncates toward zero, giving the number of whole turns to remove.
                int wholeTurns = (int)(angle / 360f);
                if (wholeTurns > 0)
                {
                    result = angle - 360 * wholeTurns;
                }
                else
                {
                    result = angle;
                }
            }
            else
            {
                // Dividing by -360 makes wholeTurns non-negative, and the extra turn makes the result
                // positive; for example -360 gives wholeTurns 1 and result 360.
                int wholeTurns = (int)(angle / -360f);
                result = angle + 360 * (wholeTurns + 1);
            }

            if (Mathf.Approximately(result, 0f))
            {
                result = 0f;
            }

            return result;
        }

        /// <summary>
        /// Applies AngleLimit to each component, then sets any component within tolerance of 0 to
        /// exactly 0.
        /// </summary>
        private Vector3 VectorAngleLimit(Vector3 vec)
        {
            Vector3 limited = Vector3.zero;
            limited.Set(AngleLimit(vec.x), AngleLimit(vec.y), AngleLimit(vec.z));
            if (Mathf.Approximately(limited.x, 0f))
            {
                limited.Set(0f, limited.y, limited.z);
            }
            if (Mathf.Approximately(limited.y, 0f))
            {
                limited.Set(limited.x, 0f, limited.z);
            }
            if (Mathf.Approximately(limited.z, 0f))
            {
                limited.Set(limited.x, limited.y, 0f);
            }
            return limited;
        }

        /// <summary>
        /// Needs exactly four parameters, in order: target, space, axis, output variable. The first
        /// failure logs an error and returns false, and fields set before it keep their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_ANGLE|获取角度 触发需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            // A leading "*" names a script variable held by BlueVarManager; without it the text is
            // looked up as a scene object name.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // The cast throws if the variable is not a BlueGameObject, and the catch
                        // turns that into a logged error.
                        _target = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _target.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            // Catches both a bound variable that holds no object and a name with no match in the
            // scene.
            if (_target.Value == null)
            {
                Debug.LogError("GET_ANGLE|获取角度 触发中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            // The English keywords match regardless of case and the other keywords match exactly;
            // any other text is taken as a reference object.
            if (para_array[1].ToLower() == "self" || para_array[1] == "自身")
            {
                _space = AngleSpace.Self;
            }
            else if (para_array[1].ToLower() == "world" || para_array[1] == "世界")
            {
                _space = AngleSpace.World;
            }
            else
            {
                _space = AngleSpace.Ref;
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // These are exact type checks, so a subclass of either type is rejected.
                        if (var.GetType() == typeof(BlueGameObject))
                        {
                            // Bound by reference like _target, so the reference object can be
                            // swapped through the variable; it must hold an object now.
                            _ref = (BlueGameObject)var;
                            if (_ref.Value == null)
                            {
                                Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[1] + "，该BlueGameObject变量值是null，没有参考物体！");
                                return false;
                            }
                        }
                        else if (var.GetType() == typeof(BlueString))
                        {
                            // The string's text is looked up once here; later changes to that
                            // BlueString are not followed.
                            _ref.Value = GameObjectTools.FindGameObject(((BlueString)var).Value);
                            if (_ref.Value == null)
                            {
                                Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[1] + "，该BlueString变量值为：" + ((BlueString)var).Value + "，场景中没有该参考物体！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型或者BlueString类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    _ref.Value = GameObjectTools.FindGameObject(para_array[1]);
                    if (_ref.Value == null)
                    {
                        Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[1] + "，场景中没有该参考物体！");
                        return false;
                    }
                }
            }

            // The axis is parsed before the output so the required output type is known: BlueFloat
            // for x, y or z, BlueVector3 for vector3.
            if (para_array[2].ToLower() == "x")
            {
                _axis = 0;
            }
            else if (para_array[2].ToLower() == "y")
            {
                _axis = 1;
            }
            else if (para_array[2].ToLower() == "z")
            {
                _axis = 2;
            }
            else if (para_array[2].ToLower() == "vector3")
            {
                _axis = 3;
            }
            else
            {
                Debug.LogError("GET_ANGLE|获取角度 触发参数格式错误，轴参数应为x、y、z或者vector3，当前为：" + para_array[2] + "，请检查！");
                return false;
            }

            // The output must be an existing "*" variable; a plain name is rejected.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (_axis != 3)
                    {
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _angleValue = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (var.GetType() == typeof(BlueVector3))
                        {
                            _angleVec = (BlueVector3)var;
                        }
                        else
                        {
                            Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_ANGLE|获取角度 触发传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_ANGLE|获取角度 触发参数格式错误，记录位置参数应为*开头的BlurVar变量，类型为float或者Vector3，当前填写为：" + para_array[3] + "，请检查！");
                return false;
            }

            return true;
        }
    }
}
