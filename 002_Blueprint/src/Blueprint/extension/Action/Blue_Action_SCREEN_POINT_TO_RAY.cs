/*
 * Builds a ray from a chosen camera through a screen point and keeps it in a ray script variable,
 * recomputing it every update while the action is on. ParaParser takes three parameters: a camera
 * object name, the screen point, and a *-prefixed ray variable. Active only updates the on/off
 * flag, and OnUpdate does the conversion, so the ray tracks the point for as long as the switch
 * stays true. Init also runs one immediate refresh when the switch is on and a camera is already
 * resolved.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action //必须使用Blueprint.extension.Action 命名空间
{   //在Blue_Action_后面，加上你自定义的Action名称
    /// <summary>
    /// 屏幕坐标点转射线
    /// </summary>
    public class Blue_Action_SCREEN_POINT_TO_RAY : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// This is set only by ParaParser from the first parameter. The null checks in Init and
        /// OnUpdate skip all work until it is set.
        /// </summary>
        private Camera _camera = null;
        /// <summary>
        /// The screen point source, filled in ParaParser from one vector variable or from three
        /// per-axis parts. Its Value is read on every update.
        /// </summary>
        private Blue_Vector3_Float_Unit _screenPoint = new Blue_Vector3_Float_Unit(true);
        /// <summary>
        /// The output variable bound from the third parameter. OnUpdate assigns its Value rather
        /// than this field, so the result lands in the variable the name refers to.
        /// </summary>
        private BlueRay _blueVarRay = null;

        public Blue_Action_SCREEN_POINT_TO_RAY()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Any nonzero int switches the action on: 0 gives false, 3 gives true.
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            // _camera is assigned only in ParaParser, so this immediate refresh happens only if
            // parsing already ran. Otherwise the first ray appears on the next OnUpdate.
            if (_switch && _camera)
            {
                OnUpdate();
            }
            
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线 响应参数个数错误，应该为3个参数！");
                return false;
            }
            //判断相机是否存在
            GameObject temp = GameObjectTools.FindGameObject(para_array[0]);
            // The first parameter is a scene object name, not a variable. The object must exist
            // and carry a Camera component, or parsing fails.
            if (temp)
            {
                _camera = temp.GetComponent<Camera>();
                if (_camera == null)
                {
                    Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线 响应中，" + para_array[0] + "，该物体没有Camera相机组件，请查看填写是否正确！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线 响应中，" + para_array[0] + "，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }

            //判断屏幕坐标点
            //1.是vector3类型参数
            if (!para_array[1].Contains(",") && !para_array[1].Contains("，") && para_array[1].StartsWith("*"))//此情况应为vector3类型参数 1个参数
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))//如果BlueVar中创建了该参数
                {
                    IBlueVar temp_vector = BlueVarManager.GetBlueVar(para_array[1].Substring(1));//获得该参数
                    if (temp_vector.GetType() == typeof(BlueVector3))//如果是目标类型
                    {
                        _screenPoint.SetVec((BlueVector3)temp_vector);//初始化中获得
                    }
                    else
                    {
                        Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else//此情况应为Float类型 3个参数
            {
                // The split accepts both ',' and '，', so '100，200,0' yields the parts 100, 200 and
                // 0. Each part may be a *float variable or a literal, and exactly three parts are
                // required.
                string[] temp_Array = para_array[1].Split(',', '，');
                if (temp_Array.Length == 3)
                {
                    for (int i = 0; i < temp_Array.Length; i++)
                    {
                        if (temp_Array[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(temp_Array[i].Substring(1)))
                            {
                                IBlueVar temp_var = BlueVarManager.GetBlueVar(temp_Array[i].Substring(1));//获得该参数
                                if (temp_var.GetType() == typeof(BlueFloat))//如果是目标类型
                                {
                                    _screenPoint.SetFloat(i, (BlueFloat)temp_var);//初始化中获得
                                }
                                else
                                {
                                    Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线  响应传入参数格式错误： " + temp_Array[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }  
                            }
                            else
                            {
                                Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线  响应传入参数格式错误： " + temp_Array[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                // float.Parse throws on text such as 'abc', or on the empty middle
                                // part of '1,,2'. The catch turns that into a logged error and a
                                // false result.
                                _screenPoint.SetFloat(i, float.Parse(temp_Array[i])); 
                            }
                            catch
                            {
                                Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线  响应传入参数格式错误： " + temp_Array[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            //判断返回的射线类型
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar temp_ray = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (temp_ray.GetType() == typeof(BlueRay))
                    {
                        _blueVarRay = (BlueRay)temp_ray;
                    }
                    else
                    {
                        Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Ray类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueRay变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SCREEN_POINT_TO_RAY|屏幕坐标点转射线 响应传入参数格式错误，需要为BlueVar类型参数，当前为： " + para_array[2] + "，不符合要求！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the switch is refreshed here, so turning the state off leaves the last computed ray
        /// in the variable.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate()
        {
            if (_switch && _camera)
            {
                // Unity uses only x and y as pixel coordinates and ignores z, so (0,0,z) casts
                // through the bottom-left corner of the camera's view.
                _blueVarRay.Value = _camera.ScreenPointToRay(_screenPoint.Value);
            }
        }
    }
}
