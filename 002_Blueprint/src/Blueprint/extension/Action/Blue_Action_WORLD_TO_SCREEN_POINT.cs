/*
 * Converts a world position to screen coordinates and stores the result in a registered
 * BlueVector3. ParaParser resolves three inputs. The world point is either a whole "*" Vector3
 * variable or three comma-separated parts, each a literal float or a "*" float variable. The
 * output must be a "*" variable. The camera comes from an optional third parameter and otherwise
 * defaults to Camera.main. Init and Active derive the switch from StateVar. OnUpdate performs the
 * conversion whenever the switch is on, so the output follows bound inputs as they change, and
 * Init runs it once at once.
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using System;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_WORLD_TO_SCREEN_POINT : BlueActionBehaviour
    {
        private bool _switch;
        private Camera _activeCamera;
        /// <summary>
        /// Initial output holder. ParaParser either replaces it with the registered variable or
        /// returns false, since a literal output is rejected.
        /// </summary>
        private BlueVector3 _screenPoint = new BlueVector3();
        /// <summary>
        /// Holds the world point. It is filled either as a whole vector with SetVec or one
        /// component at a time with SetFloat.
        /// </summary>
        private Blue_Vector3_Float_Unit _worldPoint = new Blue_Vector3_Float_Unit(true);

        public Blue_Action_WORLD_TO_SCREEN_POINT()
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
            if (_switch && _activeCamera)
            {
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Expects the world point and the output variable, plus an optional camera.
            if (para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点 响应参数个数错误，应该为2个或者3个参数！");
                return false;
            }
            //world
            if (!para_array[0].Contains(",") && !para_array[0].Contains("，") && para_array[0].StartsWith("*"))
            {
                //传入BlueVectoe3
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar v = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (v.GetType() == typeof(BlueVector3))
                    {
                        _worldPoint.SetVec((BlueVector3)v);
                    }
                    else
                    {
                        Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //传入BlueflOAT,FLOAT,FLOAT
                string[] vec = para_array[0].Split(',', '，');
                // Exactly three parts are required. For example, "1,*h,0" sets x to 1, y from the
                // float variable "h", and z to 0, while "1,2" or a bare "5" fails here.
                if (vec.Length == 3)
                {
                    for (int i = 0; i < vec.Length; i++)
                    {
                        // Index i (0 for x, 1 for y, 2 for z) tells SetFloat which component to
                        // set, whether the value is a variable or a literal.
                        if (vec[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(vec[i].Substring(1)))
                            {
                                IBlueVar v = BlueVarManager.GetBlueVar(vec[i].Substring(1));
                                if (v.GetType() == typeof(BlueFloat))
                                {
                                    _worldPoint.SetFloat(i, (BlueFloat)v);
                                }
                                else
                                {
                                    Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点  响应传入参数格式错误： " + vec[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点  响应传入参数格式错误： " + vec[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _worldPoint.SetFloat(i, float.Parse(vec[i]));
                            }
                            catch
                            {
                                Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点  响应传入参数格式错误： " + vec[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }


            //screen
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar v = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (v.GetType() == typeof(BlueVector3))
                    {
                        _screenPoint = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点 响应传入参数格式错误： " + para_array[1] + "，该参数接收转换后的屏幕坐标点，应为以*开头的BlueVactor3类型！");
                return false;
            }

            // With three parameters, the literal "默认" selects Camera.main and any other text is
            // looked up as an object name. Camera.main is read only once here, so retagging a
            // camera later does not change the camera this action uses. If no camera is tagged,
            // Camera.main is null and the _activeCamera checks keep the conversion from running.
            if (para_array.Length == 3)
            {
                if (para_array[2].Equals("默认"))
                {
                    _activeCamera = Camera.main;
                }
                else
                {
                    GameObject obj = GameObjectTools.FindGameObject(para_array[2]);
                    if (obj)
                    {
                        _activeCamera = obj.GetComponent<Camera>();
                        if (!_activeCamera)
                        {
                            Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点 响应中，" + para_array[2] + "，该物体没有Camera相机组件，请查看填写是否正确！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("WORLD_TO_SCREEN_POINT|世界坐标点转屏幕坐标点 响应中，" + para_array[2] + "，该物体在场景中无法找到，请查看填写是否正确！");
                        return false;
                    }
                }
            }
            else
            {
                _activeCamera = Camera.main;
            }

            return true;
        }

        /// <summary>
        /// Only updates the switch. The conversion itself happens in OnUpdate.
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
                // WorldToScreenPoint gives x and y in pixels from the bottom-left corner of the
                // screen, and z as the distance in world units in front of the camera. A point
                // behind the camera gets a negative z.
                _screenPoint.Value = _activeCamera.WorldToScreenPoint(_worldPoint.Value);
            }
        }
    }
}
