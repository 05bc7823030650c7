/*
 * Splits a rectangle into its x, y, width and height and writes each chosen part into its own
 * float BlueVar while the node is switched on. ParaParser binds the rectangle from a '*' name or a
 * literal, and for each of the four outputs either binds a target or marks it skipped in _isGet.
 * Init and Active work out the switch from a bool or int state variable, and Init also writes once
 * right away. OnUpdate then copies only the flagged parts.
 */
namespace Blueprint.extension.Action
{
    using DG.Tweening;
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;
    using Application = UnityEngine.Application;
    using Object = UnityEngine.Object;
    public class Blue_Action_GET_RECT_VALUE : BlueActionBehaviour {
        private bool _switch;
        private BlueRect _blueRect = new BlueRect(); //输入Rect变量
        private BlueFloat _xFloat = new BlueFloat(); //输出结果
        private BlueFloat _yFloat = new BlueFloat(); //输出结果
        private BlueFloat _widthFloat = new BlueFloat(); //输出结果
        private BlueFloat _heightFloat = new BlueFloat(); //输出结果
        /// <summary>
        /// Flags for x, y, width and height, in that order. A false entry leaves the matching
        /// output untouched, and all four start false until ParaParser sets them.
        /// </summary>
        private bool[] _isGet = new bool[4];

        public Blue_Action_GET_RECT_VALUE() {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// A bool state is used as the switch directly, and an int state counts nonzero as on. If
        /// the switch is on, the parts are written at once.
        /// </summary>
        public override void Init(StateVariable state_variable) {
            if (StateVar.ExpType == typeof(bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int)) {
                var value = (int)StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
            if (_switch) OnUpdate();
        }

        public override bool ParaParser(string[] para_array) {
            // Needs exactly five parameters: the rectangle, then the x, y, width and height
            // outputs.
            if (para_array.Length != 5) {
                Debug.LogError("GET_RECT_VALUE|获取矩形值 响应参数个数错误，应该为5个参数！");
                return false;
            }

            // The rectangle may be a BlueVar found by name, and its exact type must be BlueRect.
            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    var targetBlueBool = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (targetBlueBool.GetType() == typeof(BlueRect)) {
                        _blueRect = (BlueRect)targetBlueBool;
                    }
                    else {
                        Debug.LogError("GET_RECT_VALUE|获取矩形值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Rect类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("GET_RECT_VALUE|获取矩形值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                // A literal rectangle is split on either an ASCII comma or a full-width comma,
                // e.g. "10,20,100,50" gives Rect(10, 20, 100, 50). Anything other than four
                // parseable numbers is an error. A literal stays fixed, while a '*' rectangle is
                // read afresh at each update.
                var dataArray = para_array[0].Split(new char[] { ',', '，' });
                if (dataArray.Length == 4) {
                    try {
                        _blueRect.Value = new Rect(float.Parse(dataArray[0]), float.Parse(dataArray[1]), float.Parse(dataArray[2]), float.Parse(dataArray[3]));
                    }
                    catch {
                        Debug.LogError("GET_RECT_VALUE|获取矩形值  响应传入参数格式错误： " + para_array[0] + "，应为Rect变量，请检查！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("GET_RECT_VALUE|获取矩形值  响应传入参数格式错误： " + para_array[0] + "，应为Rect变量，请检查！");
                    return false;
                }
            }



            // "none" or "null" in any letter case skips this output; otherwise it must be the '*'
            // name of an existing BlueFloat. The same rule repeats below for y, width and height,
            // each setting its own _isGet entry.
            if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null") {
                _isGet[0] = false;
            }
            else if (para_array[1].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                    var targetBlueFloat = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (targetBlueFloat.GetType() == typeof(BlueFloat)) {
                        _xFloat = (BlueFloat)targetBlueFloat;
                        _isGet[0] = true;
                    }
                    else {
                        Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，x值传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，x值传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，x值传入参数格式错误： " + para_array[1] + "，应为BlueFloat变量或者None！");
                return false;
            }

            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null") {
                _isGet[1] = false;
            }
            else if (para_array[2].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1))) {
                    var targetBlueFloat = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (targetBlueFloat.GetType() == typeof(BlueFloat)) {
                        _yFloat = (BlueFloat)targetBlueFloat;
                        _isGet[1] = true;
                    }
                    else {
                        Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，y值传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，y值传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，y值传入参数格式错误： " + para_array[2] + "，应为BlueFloat变量或者None！");
                return false;
            }

            if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null") {
                _isGet[2] = false;
            }
            else if (para_array[3].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1))) {
                    var targetBlueFloat = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (targetBlueFloat.GetType() == typeof(BlueFloat)) {
                        _widthFloat = (BlueFloat)targetBlueFloat;
                        _isGet[2] = true;
                    }
                    else {
                        Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，宽度值传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，宽度值传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，宽度值传入参数格式错误： " + para_array[3] + "，应为BlueFloat变量或者None！");
                return false;
            }

            if (para_array[4].ToLower() == "none" || para_array[4].ToLower() == "null") {
                _isGet[3] = false;
            }
            else if (para_array[4].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1))) {
                    var targetBlueFloat = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (targetBlueFloat.GetType() == typeof(BlueFloat)) {
                        _heightFloat = (BlueFloat)targetBlueFloat;
                        _isGet[3] = true;
                    }
                    else {
                        Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，高度值传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，高度值传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("GET_RECT_VALUE|获取矩形值  响应，高度值传入参数格式错误： " + para_array[4] + "，应为BlueFloat变量或者None！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes the switch only; the parts are written the next time OnUpdate runs.
        /// </summary>
        public override void Active() {
            if (StateVar.ExpType == typeof(bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int)) {
                var value = (int)StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
        }

        /// <summary>
        /// Reads the current rectangle each time. For example, Rect(10, 20, 100, 50) with only x
        /// and height bound writes 10 and 50 and leaves the y and width targets as they were.
        /// </summary>
        public override void OnUpdate() {
            if (_switch) {
                if (_isGet[0]) _xFloat.Value = _blueRect.Value.x;
                if (_isGet[1]) _yFloat.Value = _blueRect.Value.y;
                if (_isGet[2]) _widthFloat.Value = _blueRect.Value.width;
                if (_isGet[3]) _heightFloat.Value = _blueRect.Value.height;
            }

        }
    }
}
