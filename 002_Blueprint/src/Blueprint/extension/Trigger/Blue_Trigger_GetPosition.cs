/*
 * Reads an object's position every frame, either one coordinate or the whole vector, and writes it
 * into a named script variable. ParaParser binds the target, the space, the axis and the output
 * once. OnUpdate then calls DoGetPosition. It reads localPosition for self and position for world.
 * For a reference object it reads the position in the reference's space. Values are written as
 * read, with no range adjustment.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_Trigger_GetPosition : BlueViewBehaviour
    {
        private enum PosSpace
        {
            World,
            Self,
            Ref
        }

        /// <summary>
        /// 0, 1 and 2 select x, y or z into _posValue; other values (ParaParser sets 3) copy the
        /// whole vector into _posVec.
        /// </summary>
        private int _axis;
        /// <summary>
        /// OnUpdate writes to whichever BlueFloat this holds, normally the one bound by ParaParser.
        /// </summary>
        private BlueFloat _posValue = new BlueFloat(0f);
        private BlueVector3 _posVec = new BlueVector3();
        private PosSpace _space = PosSpace.Self;
        /// <summary>
        /// Either a fresh holder filled by a scene lookup or the bound BlueGameObject itself.
        /// </summary>
        private BlueGameObject _target = new BlueGameObject();
        private BlueGameObject _ref = new BlueGameObject();

        public override void OnUpdate()
        {
            DoGetPosition();
        }

        /// <summary>
        /// Self reads localPosition, relative to the current parent; world reads position. Example:
        /// with an unrotated, unscaled parent at (5,0,0) and a child localPosition of (1,0,0), self
        /// gives x 1 and world gives x 6.
        /// </summary>
        void DoGetPosition()
        {
            if (_target.Value != null)
            {
                if (_space == PosSpace.Self)
                {
                    if (_axis == 0)
                    {
                        _posValue.Value = _target.Value.transform.localPosition.x;
                    }
                    else if (_axis == 1)
                    {
                        _posValue.Value = _target.Value.transform.localPosition.y;
                    }
                    else if (_axis == 2)
                    {
                        _posValue.Value = _target.Value.transform.localPosition.z;
                    }
                    else
                    {
                        _posVec.Value = _target.Value.transform.localPosition;
                    }
                }
                else if (_space == PosSpace.World)
                {
                    if (_axis == 0)
                    {
                        _posValue.Value = _target.Value.transform.position.x;
                    }
                    else if (_axis == 1)
                    {
                        _posValue.Value = _target.Value.transform.position.y;
                    }
                    else if (_axis == 2)
                    {
                        _posValue.Value = _target.Value.transform.position.z;
                    }
                    else
                    {
                        _posVec.Value = _target.Value.transform.position;
                    }
                }
                else if (_ref.Value != null)
                {
                    // The world position is expressed in the reference's space, including its
                    // rotation and scale, without touching the hierarchy. Example: reference
                    // unrotated and unscaled at (2,0,0), object at world (5,0,0): x reads 3.
                    Vector3 localPos = _ref.Value.transform.InverseTransformPoint(_target.Value.transform.position);
                    if (_axis == 0)
                    {
                        _posValue.Value = localPos.x;
                    }
                    else if (_axis == 1)
                    {
                        _posValue.Value = localPos.y;
                    }
                    else if (_axis == 2)
                    {
                        _posValue.Value = localPos.z;
                    }
                    else
                    {
                        _posVec.Value = localPos;
                    }
                }
            }
        }

        /// <summary>
        /// Four parameters are required, in order: target, space, axis, output. Each failure logs
        /// an error and returns false at once.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_POSITION|获取位置 触发需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable that is not a BlueGameObject makes the cast throw; the catch
                        // reports it instead.
                        _target = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _target.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            // One null check serves both ways of naming the target.
            if (_target.Value == null)
            {
                Debug.LogError("GET_POSITION|获取位置 触发中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            // "self" and "world" ignore case; anything else, including a misspelling, selects
            // reference mode and is resolved as a reference object.
            if (para_array[1].ToLower() == "self" || para_array[1] == "自身")
            {
                _space = PosSpace.Self;
            }
            else if (para_array[1].ToLower() == "world" || para_array[1] == "世界")
            {
                _space = PosSpace.World;
            }
            else
            {
                _space = PosSpace.Ref;
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // The GetType comparisons demand the exact class.
                        if (var.GetType() == typeof(BlueGameObject))
                        {
                            _ref = (BlueGameObject)var;
                            if (_ref.Value == null)
                            {
                                Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[1] + "，该BlueGameObject变量值是null，没有参考物体！");
                                return false;
                            }
                        }
                        else if (var.GetType() == typeof(BlueString))
                        {
                            // Resolved once, at parse time, from the string's current text.
                            _ref.Value = GameObjectTools.FindGameObject(((BlueString)var).Value);
                            if (_ref.Value == null)
                            {
                                Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[1] + "，该BlueString变量值为：" + ((BlueString)var).Value + "，场景中没有该参考物体！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型或者BlueString类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    // A plain name is searched for in the scene once; if nothing is found the step
                    // is rejected.
                    _ref.Value = GameObjectTools.FindGameObject(para_array[1]);
                    if (_ref.Value == null)
                    {
                        Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[1] + "，场景中没有该参考物体！");
                        return false;
                    }
                }
            }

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
                Debug.LogError("GET_POSITION|获取位置 触发参数格式错误，轴参数应为x、y、z或者vector3，当前为：" + para_array[2] + "，请检查！");
                return false;
            }

            // The output must be a "*" variable whose exact type fits the axis: BlueFloat for one
            // coordinate, BlueVector3 for vector3.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (_axis != 3)
                    {
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _posValue = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (var.GetType() == typeof(BlueVector3))
                        {
                            _posVec = (BlueVector3)var;
                        }
                        else
                        {
                            Debug.LogError("GET_POSITION获|获取位置 触发传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_POSITION|获取位置 触发传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_POSITION|获取位置 触发参数格式错误，记录位置参数应为*开头的BlurVar变量，类型为float或者Vector3，当前填写为：" + para_array[3] + "，请检查！");
                return false;
            }

            return true;
        }
    }
}
