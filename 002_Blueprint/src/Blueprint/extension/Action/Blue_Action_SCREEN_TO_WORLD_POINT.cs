/*
 * Converts a screen point into a world position through a camera and stores it in a Vector3 script
 * variable, recomputing it every update while the action is on. ParaParser reads the screen point
 * first, then the *-prefixed output vector, then an optional camera. Active only updates the
 * on/off flag, and OnUpdate performs the conversion. The camera falls back to Camera.main when the
 * third parameter is left out or given as 默认. Init runs one immediate conversion if the switch is
 * on and a camera has already been resolved.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action //必须使用Blueprint.extension.Action 命名空间
{   //在Blue_Action_后面，加上你自定义的Action名称
    /// <summary>
    /// 2维屏幕点转3维世界坐标点
    /// </summary>
    public class Blue_Action_SCREEN_TO_WORLD_POINT : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// The camera is resolved once in ParaParser, including the Camera.main case, so a later
        /// change of main camera is not picked up by this action.
        /// </summary>
        private Camera _activeCamera = null;
        /// <summary>
        /// Filled in ParaParser from either one vector variable or three per-axis parts. OnUpdate
        /// reads its Value each time.
        /// </summary>
        private Blue_Vector3_Float_Unit _screenPoint = new Blue_Vector3_Float_Unit(true);
        /// <summary>
        /// A private default instance, replaced in ParaParser by the bound output variable so that
        /// results reach the shared variable.
        /// </summary>
        private BlueVector3 _worldPoint = new BlueVector3();

        public Blue_Action_SCREEN_TO_WORLD_POINT()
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
                // 0 turns the action off, and any other int, such as 1 or 5, turns it on.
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
            // _activeCamera is assigned only in ParaParser, so this first conversion runs only
            // when parsing happened before Init.
            if (_switch && _activeCamera)
            {
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // With two parameters the main camera is used; a third parameter names the camera
            // explicitly.
            if (para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点 响应参数个数错误，应该为2个或者3个参数！");
                return false;
            }

            //判断屏幕坐标点
            //1.是vector3类型参数
            if (!para_array[0].Contains(",") && !para_array[0].Contains("，") && para_array[0].StartsWith("*"))//此情况应为vector3类型参数 1个参数
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))//如果BlueVar中创建了该参数
                {
                    IBlueVar temp_vector = BlueVarManager.GetBlueVar(para_array[0].Substring(1));//获得该参数
                    if (temp_vector.GetType() == typeof(BlueVector3))//如果是目标类型
                    {
                        _screenPoint.SetVec((BlueVector3)temp_vector);//初始化中获得
                    }
                    else
                    {
                        Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else//此情况应为Float类型 3个参数
            {
                // Splitting on both comma forms means '640，360,10' gives x 640, y 360 and z 10.
                // Each part is either a *float variable or a literal.
                string[] temp_Array = para_array[0].Split(',', '，');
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
                                    Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点  响应传入参数格式错误： " + temp_Array[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点  响应传入参数格式错误： " + temp_Array[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Text that is not a number, or an empty part, makes float.Parse
                                // throw. The catch logs the bad part and rejects the whole
                                // parameter set.
                                _screenPoint.SetFloat(i, float.Parse(temp_Array[i]));
                            }
                            catch
                            {
                                Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点  响应传入参数格式错误： " + temp_Array[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            //判断返回世界坐标
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar temp_vector = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp_vector.GetType() == typeof(BlueVector3))
                    {
                        _worldPoint = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点 响应传入参数格式错误： " + para_array[1] + "，该参数接收转换后的世界坐标点，应为以*开头的BlueVactor3类型！");
                return false;
            }

            //判断是否传入了相机
            if (para_array.Length == 3)
            {
                // The literal 默认 selects Camera.main. Any other text is looked up as a scene
                // object, which must have a Camera component.
                if (para_array[2].Equals("默认"))
                {
                    _activeCamera = Camera.main;
                }
                else
                {
                    GameObject temp_Camera = GameObjectTools.FindGameObject(para_array[2]);
                    if (temp_Camera)
                    {
                        _activeCamera = temp_Camera.GetComponent<Camera>();
                        if (!_activeCamera)
                        {
                            Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点 响应中，" + para_array[2] + "，该物体没有Camera相机组件，请查看填写是否正确！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SCREEN_TO_WORLD_POINT|屏幕坐标点转世界坐标点 响应中，" + para_array[2] + "，该物体在场景中无法找到，请查看填写是否正确！");
                        return false;
                    }
                }
            }
            else
            {
                // The main camera is taken at parse time. If no camera is tagged MainCamera, Unity
                // returns null here and OnUpdate then skips every conversion.
                _activeCamera = Camera.main;
            }
            return true;
        }

        /// <summary>
        /// Only the switch changes here, so switching off leaves the last world point in the output
        /// variable.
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
            if (_switch && _activeCamera)
            {
                // The z of the screen point is the distance in front of the camera in world units.
                // With a perspective camera, a screen-centre point with z = 10 lands 10 units
                // along the camera's forward axis, and z = 0 returns the camera's own position.
                _worldPoint.Value = _activeCamera.ScreenToWorldPoint(_screenPoint.Value);
            }
        }
    }
}
