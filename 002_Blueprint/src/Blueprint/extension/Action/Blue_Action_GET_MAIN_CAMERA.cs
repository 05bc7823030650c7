/*
 * Copies the scene's main camera into a script variable given by name, either as the camera
 * GameObject or as that object's name string. ParaParser binds the target variable and records its
 * kind in _isString. Active then reads the on/off state and, when it is on, writes the result
 * once. The state may be a bool or an int, and any nonzero int counts as on. Nothing here runs per
 * frame, so the variable keeps the camera as it was at the last activation.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action //必须使用Blueprint.extension.Action 命名空间
{   //在Blue_Action_后面，加上你自定义的Action名称
    /// <summary>
    /// 获取场景中的主相机
    /// </summary>
    public class Blue_Action_GET_MAIN_CAMERA : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// These are private default instances, so any write made before a variable is bound goes
        /// to an object no script shares. ParaParser replaces whichever one matches the bound
        /// variable's type.
        /// </summary>
        private BlueGameObject _blueGameObject = new BlueGameObject();
        private bool _isString = false;
        private BlueString _blueName = new BlueString();
        public Blue_Action_GET_MAIN_CAMERA()
        {
            // These are the two state value types the action accepts, and Init and Active branch
            // on exactly these.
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
                // An int state is turned into the flag by a zero test: 0 gives false, while 1, 2
                // or -1 all give true.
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
            if (_switch)
            {
                if (_isString)
                {
                    _blueName.Value = Camera.main.gameObject.name;
                }
                else
                {
                    _blueGameObject.Value = Camera.main.gameObject;
                }
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("GET_MAIN_CAMERA|获取主相机 参数个数错误，应该为1个参数！");
                return false;
            }
            // The single parameter must name an existing variable with a leading *, for example
            // *camObj. The star is stripped before the lookup.
            if (para_array[0].StartsWith("*"))
            {
                
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The type is matched exactly with GetType, so a subclass of BlueGameObject or
                    // BlueString falls through to the error below.
                    if (temp.GetType() == typeof(BlueGameObject))
                    {
                        _blueGameObject = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        _isString = false;
                    }
                    else if ((temp.GetType() == typeof(BlueString)))
                    {
                        _blueName = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        _isString = true;
                    }
                    else
                    {
                        Debug.LogError("GET_MAIN_CAMERA|获取主相机 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MAIN_CAMERA|获取主相机 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_MAIN_CAMERA|获取主相机 响应传入参数格式错误，需要为*类型参数，当前为： " + para_array[0] + "，不符合要求！");
                return false;
            }
            return true;
        }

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
            if (_switch)
            {
                // _isString decides what is written: the camera object's name for a string
                // variable, otherwise the GameObject itself.
                if (_isString)
                {
                    _blueName.Value = Camera.main.gameObject.name;
                }
                else
                {
                    _blueGameObject.Value = Camera.main.gameObject;
                }
                
            }
        }

    }
}
