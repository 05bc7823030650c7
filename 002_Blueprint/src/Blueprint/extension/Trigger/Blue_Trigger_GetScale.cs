/*
 * Reads an object's scale on one axis, or all three, every frame and stores it in a named script
 * variable. ParaParser binds the target, picks Unity's Space.Self or Space.World, and sets the
 * axis and the output. OnUpdate then calls DoGetScale, which reads localScale for self and
 * lossyScale for world. There is no reference-object mode. An unknown space word only logs a
 * warning and keeps the current setting; it does not fail.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_Trigger_GetScale : BlueViewBehaviour
    {
        /// <summary>
        /// 0 to 2 select one component into _scaleValue; 3 from ParaParser copies the vector into
        /// _scaleVec.
        /// </summary>
        private int _axis;
        private BlueFloat _scaleValue = new BlueFloat(0f);
        private BlueVector3 _scaleVec = new BlueVector3();
        /// <summary>
        /// Defaults to Self, which stays in force when the space parameter is not recognised.
        /// </summary>
        private Space _space = Space.Self;
        private BlueGameObject _target = new BlueGameObject();

        public override void OnUpdate()
        {
            DoGetScale();
        }

        /// <summary>
        /// Self gives localScale, the scale relative to the parent; any other value of _space reads
        /// lossyScale, Unity's approximate world scale. Example: a parent with x scale 2 and a
        /// child with localScale x 3, both unrotated, give 3 for self and 6 for world.
        /// </summary>
        private void DoGetScale()
        {
            if (_target.Value != null)
            {
                if (_space == Space.Self)
                {
                    if (_axis == 0)
                    {
                        _scaleValue.Value = _target.Value.transform.localScale.x;
                    }
                    else if (_axis == 1)
                    {
                        _scaleValue.Value = _target.Value.transform.localScale.y;
                    }
                    else if (_axis == 2)
                    {
                        _scaleValue.Value = _target.Value.transform.localScale.z;
                    }
                    else
                    {
                        _scaleVec.Value = _target.Value.transform.localScale;
                    }
                }
                else
                {
                    if (_axis == 0)
                    {
                        _scaleValue.Value = _target.Value.transform.lossyScale.x;
                    }
                    else if (_axis == 1)
                    {
                        _scaleValue.Value = _target.Value.transform.lossyScale.y;
                    }
                    else if (_axis == 2)
                    {
                        _scaleValue.Value = _target.Value.transform.lossyScale.z;
                    }
                    else
                    {
                        _scaleVec.Value = _target.Value.transform.lossyScale;
                    }
                }
            }
        }

        /// <summary>
        /// Four parameters, in order: target, space, axis, output; only the space parameter
        /// tolerates a bad value.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_SCALE|获取比例值 触发需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // The cast throws for a variable of another type, and the catch reports it
                        // and returns false.
                        _target = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_SCALE|获取比例值 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_SCALE|获取比例值 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _target.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_target.Value == null)
            {
                Debug.LogError("GET_SCALE|获取比例值 触发中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            if (para_array[1].ToLower() == "self" || para_array[1] == "自身")
            {
                _space = Space.Self;
            }
            else if (para_array[1].ToLower() == "world" || para_array[1] == "世界")
            {
                _space = Space.World;
            }
            else
            {
                // Not an error: parsing continues with _space unchanged, which is Self on a first
                // call.
                Debug.LogWarning("GET_SCALE|获取比例值 触发物体坐标是相对还是世界坐标格式错误，默认设置为self，应填world或者self，当前为：" + para_array[1] + "，请注意！");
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
                Debug.LogError("GET_SCALE|获取比例值 触发参数格式错误，轴参数应为x、y、z或者vector3，当前为：" + para_array[2] + "，请检查！");
                return false;
            }

            // The output must be an existing "*" variable whose exact class fits the axis choice.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (_axis != 3)
                    {
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _scaleValue = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError("GET_SCALE|获取比例值 触发传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (var.GetType() == typeof(BlueVector3))
                        {
                            _scaleVec = (BlueVector3)var;
                        }
                        else
                        {
                            Debug.LogError("GET_SCALE|获取比例值 触发传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_SCALE|获取比例值 触发传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_SCALE|获取比例值 触发参数格式错误，记录位置参数应为*开头的BlurVar变量，类型为float或者Vector3，当前填写为：" + para_array[3] + "，请检查！");
                return false;
            }

            return true;
        }
    }
}
