/*
 * Writes a UI element's anchored position, either one axis or a whole vector, while an on/off
 * state is set. ParaParser finds the target RectTransform and maps the axis word to a code: x 0, y
 * 1, z 2, vector2 3, vector3 4. It stores the value in a float, Vector2 or Vector3 holder. Init
 * reads the state and applies the value once right away if it is on; Active only refreshes the
 * on/off flag; OnUpdate reapplies the stored value on every call while it is on. Parsing must
 * succeed before Init or OnUpdate run, because OnUpdate uses the target directly.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    public class Blue_Action_UGUI_SET_ANCHOREDPOSITION : BlueActionBehaviour
    {
        private bool _switch;
        private RectTransform _rectTransform;
        /// <summary>
        /// Defaults to 0, so an unparsed behaviour is treated by OnUpdate as an x write.
        /// </summary>
        private int _axis = 0;
        /// <summary>
        /// Single-axis value for codes 0 to 2. It is replaced by the shared BlueFloat when the
        /// third argument is "*name", so OnUpdate then follows later changes to that variable.
        /// </summary>
        BlueFloat _posValue = new BlueFloat(0);
        /// <summary>
        /// Whole-vector holders for codes 3 and 4; like _posValue, each may be swapped for a shared
        /// variable.
        /// </summary>
        BlueVector2 _posVec2 = new BlueVector2();
        BlueVector3 _posVec3 = new BlueVector3();

        public Blue_Action_UGUI_SET_ANCHOREDPOSITION()
        {
            // Either an int state or a bool state is accepted.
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
                // Any nonzero int counts as on; for example 2 or -1 give true, and 0 gives false.
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            // Applies once right away, so the element is placed at start-up without waiting for
            // the next update.
            if (_switch)
                OnUpdate();
        }

        public override bool ParaParser(string[] para_array)
        {
            // Arguments are the target, the axis word and the value.
            if (para_array.Length != 3)
            {

                Debug.LogError(" UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应参数个数错误，应该为3个参数！");
                return false;
            }

            // The target comes either from a BlueVar named after the * or from a scene lookup;
            // only a GameObject variable is accepted here.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueObj.GetType() == typeof(BlueGameObject))
                    {
                        _rectTransform = ((BlueGameObject)blueObj).Value.GetComponent<RectTransform>();
                        if (!_rectTransform)
                        {
                            Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[0] + "，该物体不具有RectTransform组件！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError(" UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError(" UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject trans = UGUITools.Find(para_array[0]);
                if (trans)
                {
                    _rectTransform = trans.GetComponent<RectTransform>();
                }
                else
                {

                    Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_rectTransform)
                {
                    Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[0] + "，该物体不具有RectTransform组件！");
                    return false;
                }
            }

            // The axis word is matched without regard to case, so "X" and "Vector2" are accepted.
            if (para_array[1].ToLower() == "x")
            {
                _axis = 0;
            }
            else if (para_array[1].ToLower() == "y")
            {
                _axis = 1;
            }
            else if (para_array[1].ToLower() == "z")
            {
                _axis = 2;
            } 
            else if (para_array[1].ToLower() == "vector2")
            {
                _axis = 3;
            }
            else if (para_array[1].ToLower() == "vector3")
            {
                _axis = 4;
            }
            else
            {
                Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应参数格式错误，轴参数应为x、y、z或者vector2，当前为："+para_array[1] + "，请检查！");
                return false;
            }

            // The value is split on both the ASCII comma and the full-width comma, so "10,20" and
            // "10，20" both give two parts.
            string[] array = para_array[2].Split(new char[] { ',', '，' });

            // The number of parts must match the axis: two parts only with vector2, three only
            // with vector3. For example, "10,20" with axis x has two parts and falls through to
            // the final error branch.
            if (array.Length == 2 && _axis == 3)
            {
                float[] value = new float[2];
                for (int i = 0; i < array.Length; i++)
                {
                    // Each part is either a literal or a "*name" BlueFloat. Its current value is
                    // copied into value[i], so later changes to that variable do not reach the
                    // stored vector.
                    if (array[i].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(array[i].Substring(1)))
                        {
                            IBlueVar blueFloat = BlueVarManager.GetBlueVar(array[i].Substring(1));
                            if (blueFloat.GetType() == typeof(BlueFloat))
                            {
                                value[i] = ((BlueFloat)blueFloat).Value;
                            }
                            else
                            {
                                Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + array[i] + "，该BlueVar变量不是float类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + array[i] + "，系统中没有该BlueVar变量！");
                            return false;
                        }

                    }
                    else
                    {
                        try
                        {
                            value[i] = float.Parse(array[i]);
                        }
                        catch
                        {

                            Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应参数格式错误，类型为float，当前填写为：" + array[i] + "，请检查！");
                            return false;
                        }
                    }
                    // Replaces the holder with one built from the parsed floats. After the loop it
                    // holds every component; for example "3,*h" with h at 40 gives (3, 40).
                    _posVec2 = new Vector2(value[0],value[1]);
                }
            }
            else if (array.Length == 3 && _axis == 4)
            {
                float[] value = new float[3];
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(array[i].Substring(1)))
                        {
                            IBlueVar blueFloat = BlueVarManager.GetBlueVar(array[i].Substring(1));
                            if (blueFloat.GetType() == typeof(BlueFloat))
                            {
                                value[i] = ((BlueFloat)blueFloat).Value;
                            }
                            else
                            {
                                Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + array[i] + "，该BlueVar变量不是float类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + array[i] + "，系统中没有该BlueVar变量！");
                            return false;
                        }

                    }
                    else
                    {
                        try
                        {
                            value[i] = float.Parse(array[i]);
                        }
                        catch
                        {

                            Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应参数格式错误，类型为float，当前填写为：" + array[i] + "，请检查！");
                            return false;
                        }
                    }
                    // Same as the Vector2 case; for example "1,2,3" gives (1, 2, 3).
                    _posVec3 =new Vector3(value[0],value[1],value[2]);
                }
            }
            else if (array.Length == 1)
            {
                // A single part is either one shared variable whose type must match the axis, or a
                // literal parsed by type. Unlike the split case, a "*name" here keeps a reference,
                // so OnUpdate reads the variable's current value each time.
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        IBlueVar pos = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        // Axis codes 0 to 2 need a BlueFloat, code 3 a BlueVector2 and code 4 a
                        // BlueVector3.
                        if (_axis != 3 && _axis != 4)
                        {
                            if (pos.GetType() == typeof(BlueFloat))
                            {
                                _posValue = (BlueFloat)pos;
                            }
                            else
                            {
                                Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                                return false;
                            }
                        }
                        else if(_axis == 3)
                        {
                            if (pos.GetType() == typeof(BlueVector2))
                            {
                                _posVec2 = (BlueVector2)pos;
                            }
                            else
                            {
                                Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector2类型！");
                                return false;
                            }
                        }
                        else
                        {
                            if (pos.GetType() == typeof(BlueVector3))
                            {
                                _posVec3 = (BlueVector3)pos;
                            }
                            else
                            {
                                Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                                return false;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }

                }
                else
                {
                    if (_axis != 3 && _axis != 4)
                    {
                        try
                        {
                            // Writes into this behaviour's own BlueFloat instance, so no outside
                            // variable is linked.
                            _posValue.Value = float.Parse(para_array[2]);
                        }
                        catch
                        {

                            Debug.LogError(" UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： 类型为float，当前填写为：" + para_array[2] + "，请检查！");
                            return false;
                        }
                    }
                    else if (_axis == 3)
                    {
                        bool canConversion = true;
                        // The flag starts true, and a false value after the call is treated as a
                        // parse failure; the Vector3 branch uses the same pattern.
                        _posVec2.Value = Motion_Compute.Vector2Conversion(para_array[2],ref canConversion);
                        if (!canConversion)
                        {
                            Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： 类型为Vector2，当前填写为：" + para_array[2] + "，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        bool canConversion = true;
                        _posVec3.Value = Motion_Compute.Vector3Conversion(para_array[2], ref canConversion);
                        if (!canConversion)
                        {
                            Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误： 类型为Vector3，当前填写为：" + para_array[2] + "，请检查！");
                            return false;
                        }
                    }
                }
            }
            else
            {
                // Reached when the number of parts fits neither the axis nor the single-value
                // form; for example three parts with axis y or with vector2.
                Debug.LogError("UGUI_SET_ANCHOREDPOSITION|设置UGUI位置 响应传入参数格式错误：" + para_array[2] + ",该变量不匹配！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only refreshes the on/off flag; unlike Init it applies nothing itself and leaves that to
        /// the next OnUpdate.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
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
            if (_switch)
            {
                if (_axis == 0)
                {
                    // x and y are written separately and keep the other coordinate; for example
                    // anchored (5, 8) with value 12 on x becomes (12, 8).
                    _rectTransform.anchoredPosition = new Vector2(_posValue.Value, _rectTransform.anchoredPosition.y);
                }
                else if (_axis == 1)
                {
                    _rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x, _posValue.Value);
                }
                else if (_axis == 2)
                {
                    // anchoredPosition3D carries the z value, so x and y are copied from the
                    // current 2D anchored position and only z changes.
                    _rectTransform.anchoredPosition3D = new Vector3(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y, _posValue.Value);
                }
                else if (_axis == 3)
                {
                    _rectTransform.anchoredPosition = _posVec2.Value;
                }
                else
                {
                    // Code 4 sets all three components at once.
                    _rectTransform.anchoredPosition3D = _posVec3.Value;
                }
            }
        }
    }
}
