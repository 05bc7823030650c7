/*
 * Action nodes that copy a value from a source slot into a target BlueVar each time OnUpdate runs,
 * but only while an on/off flag is set. Each node first registers the state-variable types it
 * accepts. ParaParser then binds the target and the source from text parameters, and Init and
 * Active work out the flag from the state variable's type and value. A parameter starting with '*'
 * names an existing BlueVar in BlueVarManager and is shared by reference; any other text is parsed
 * as a literal into a variable the node owns. In some modes the state variable itself supplies the
 * value, so only one parameter is needed.
 */
namespace Blueprint.extension.Action {
    using DG.Tweening;
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;
    using Application = UnityEngine.Application;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Copies a bool source into a bool target. With a bool state variable and a single parameter,
    /// the value copied is the state's own value.
    /// </summary>
    public class Blue_Action_SET_BOOL : BlueActionBehaviour {
        /// <summary>
        /// Gates OnUpdate: the target is written only while this is true.
        /// </summary>
        private bool _switch;
        private BlueBool _blueBool = new BlueBool(); //输入Bool变量
        private BlueBool _resultBool = new BlueBool(); //输出结果
        /// <summary>
        /// Set only by ParaParser when just the target is given. It then makes Init and Active
        /// treat a bool state as the value to copy instead of as an on/off flag, so it affects only
        /// calls made after parsing.
        /// </summary>
        private bool _tag = false;

        /// <summary>
        /// int and bool are the accepted state-variable types. Both can drive _switch, and a bool
        /// state can also be the value itself.
        /// </summary>
        public Blue_Action_SET_BOOL() {
            AddType(typeof (int));
            AddType(typeof (bool));
        }

        /// <summary>
        /// Works out _switch from the state variable's type and value. If the switch is on, the
        /// first copy happens at once instead of waiting for the next update.
        /// </summary>
        public override void Init(StateVariable state_variable) {
            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool) StateVar.GetValue();
                // One-parameter mode: the state's bool becomes the source value and the copy is
                // always enabled, so a false state writes false into the target instead of
                // skipping the write.
                if (_tag) {
                    _blueBool.Value = _switch;
                    _switch = true;
                }
            }
            else if (StateVar.ExpType == typeof (int)) {
                var value = (int) StateVar.GetValue();
                // Any nonzero int turns the node on, e.g. 3 gives true and 0 gives false.
                if (value == 0) _switch = false;
                else _switch = true;
            }
            if(_switch) OnUpdate();
        }

        /// <summary>
        /// Binds the target (index 0) and an optional source (index 1) from text. It logs and
        /// returns false at the first bad parameter, and any slot bound before that failure stays
        /// bound.
        /// </summary>
        public override bool ParaParser(string[] para_array) {
            if (StateVar.ExpType == typeof (bool)) {
                // Only a bool state may leave out the source, because only then can the state
                // supply the value.
                if (para_array.Length !=1 && para_array.Length != 2) {
                    Debug.LogError("SET_BOOL|设置布尔值 响应参数个数错误，应为1个参数或者2个参数！");
                    return false;
                }
            }
            else {
                if (para_array.Length != 2) {
                    Debug.LogError("SET_BOOL|设置布尔值  响应参数个数错误，应为2个参数！");
                    return false;
                }
            }


            // The target must be a '*'-prefixed name, e.g. "*flag" looks up "flag". The exact-type
            // check rejects every other BlueVar type, subclasses of BlueBool included.
            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    var targetBlueBool = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (targetBlueBool.GetType() == typeof (BlueBool)) {
                        _resultBool = (BlueBool) targetBlueBool;
                    }
                    else {
                        Debug.LogError("SET_BOOL|设置布尔值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("SET_BOOL|设置布尔值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("SET_BOOL|设置布尔值  响应传入参数格式错误： " + para_array[0] + "，应为*开头的BlueBool变量，请检查参数填写！");
                return false;
            }
            if (para_array.Length > 1) {
                // A '*' source is shared with BlueVarManager, so later changes to it are seen at
                // each OnUpdate. A literal is stored once in the node's own BlueBool.
                if (para_array[1].StartsWith("*")) {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                        var targetBlueBool = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (targetBlueBool.GetType() == typeof (BlueBool)) {
                            _blueBool = (BlueBool) targetBlueBool;
                        }
                        else {
                            Debug.LogError("SET_BOOL|设置布尔值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Bool类型！");
                            return false;
                        }
                    }
                    else {
                        Debug.LogError("SET_BOOL|设置布尔值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else {
                    try {
                        // bool.Parse accepts "true" or "false" in any letter case. Anything else
                        // throws and is reported as a format error.
                        _blueBool.Value = bool.Parse(para_array[1]);
                    }
                    catch {
                        Debug.LogError("SET_BOOL|设置布尔值  响应传入参数格式错误： " + para_array[1] + "，应为Bool变量，请检查参数填写！");
                        return false;
                    }
                }
            } else {
                // No source was given, so later Init and Active calls use one-parameter mode.
                _tag = true;
            }

            return true;
        }

        /// <summary>
        /// Works out _switch the same way as Init but without the immediate copy; the write waits
        /// for OnUpdate.
        /// </summary>
        public override void Active() {
            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool)StateVar.GetValue();
                if (_tag) {
                    _blueBool.Value = _switch;
                    _switch = true;
                }
            }
            else if (StateVar.ExpType == typeof (int)) {
                var value = (int) StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
        }

        /// <summary>
        /// Copies the source's current value, reading through the shared reference when the source
        /// is a named BlueVar.
        /// </summary>
        public override void OnUpdate() {
            if (_switch)
            {
                _resultBool.Value = _blueBool.Value;
            }

        }
    }

    /// <summary>
    /// Copies a float source into a float target. With a float state variable, the state's value is
    /// the source and the copy always runs.
    /// </summary>
    public class Blue_Action_SET_FLOAT : BlueActionBehaviour {
        private bool _switch;
        private BlueFloat _blueFloat = new BlueFloat(); //输入FLOAT变量
        private BlueFloat _resultFloat = new BlueFloat(); //输出结果

        /// <summary>
        /// float is accepted as well as int and bool. A float state is the value to copy, not a
        /// switch.
        /// </summary>
        public Blue_Action_SET_FLOAT() {
            AddType(typeof (int));
            AddType(typeof (bool));
            AddType(typeof (float));
        }

        /// <summary>
        /// Any state type other than bool or int falls to the final branch and is cast to float.
        /// </summary>
        public override void Init(StateVariable state_variable) {
            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int)) {
                var value = (int) StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
            else {
                // A float state is always on and puts its value into the node's own source, so the
                // target mirrors the state.
                _switch = true;
                var value = (float) StateVar.GetValue();
                _blueFloat.Value = value;
            }
            if (_switch) OnUpdate();
        }

        public override bool ParaParser(string[] para_array) {
            // A float state needs only the target; bool and int states need both a target and a
            // source.
            if (StateVar.ExpType == typeof (float)) {
                if (para_array.Length != 1) {
                    Debug.LogError("SET_FLOAT|设置浮点数值 响应参数个数错误，应为1个参数！");
                    return false;
                }
            }
            else {
                if (para_array.Length != 2) {
                    Debug.LogError("SET_FLOAT|设置浮点数值  响应参数个数错误，应为2个参数！");
                    return false;
                }
            }

            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    var targetBlueFloat = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (targetBlueFloat.GetType() == typeof (BlueFloat)) {
                        _resultFloat = (BlueFloat) targetBlueFloat;
                    }
                    else {
                        Debug.LogError("SET_FLOAT|设置浮点数值  响应传入参数格式错误： " + para_array[0] +
                                       "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("SET_FLOAT|设置浮点数值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("SET_FLOAT|设置浮点数值  响应传入参数格式错误： " + para_array[0] +
                               "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }
            // Reached with a second parameter only for bool and int states, because a float state
            // is limited to one parameter above.
            if (para_array.Length > 1) {
                if (para_array[1].StartsWith("*")) {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                        var targetBlueFloat = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (targetBlueFloat.GetType() == typeof (BlueFloat)) {
                            _blueFloat = (BlueFloat) targetBlueFloat;
                        }
                        else {
                            Debug.LogError("SET_FLOAT|设置浮点数值  响应传入参数格式错误： " + para_array[1] +
                                           "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else {
                        Debug.LogError("SET_FLOAT|设置浮点数值  响应传入参数格式错误： " + para_array[1] +
                                       "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else {
                    try {
                        // float.Parse reads the text with the current culture's number format.
                        // Text it cannot read throws and is reported here.
                        _blueFloat.Value = float.Parse(para_array[1]);
                    }
                    catch {
                        Debug.LogError("SET_FLOAT|设置浮点数值  响应传入参数格式错误： " + para_array[1] +
                                       "，应为Float变量，请检查参数填写！");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Refreshes _switch and, for a float state, the source value. The target itself is written
        /// only in OnUpdate.
        /// </summary>
        public override void Active() {
            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int)) {
                var value = (int) StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
            else {
                _switch = true;
                var value = (float) StateVar.GetValue();
                _blueFloat.Value = value;
            }

        }

        public override void OnUpdate() {
            if (_switch) {
                _resultFloat.Value = _blueFloat.Value;
            }
        }
    }

    /// <summary>
    /// Copies an int source into an int target. An int state variable is itself the value and keeps
    /// the copy always on, while a bool state only switches it.
    /// </summary>
    public class Blue_Action_SET_INT : BlueActionBehaviour {
        private bool _switch;
        private BlueInt _blueInt = new BlueInt(); //输入int变量
        private BlueInt _resultInt = new BlueInt(); //输出结果

        public Blue_Action_SET_INT() {
            AddType(typeof (int));
            AddType(typeof (bool));
        }

        /// <summary>
        /// A bool state gives the switch directly, while an int state turns it on and supplies the
        /// value. Any other type leaves _switch unchanged.
        /// </summary>
        public override void Init(StateVariable state_variable) {
            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int)) {
                _switch = true;
                var value = (int) StateVar.GetValue();
                _blueInt.Value = value;
            }
            if (_switch) OnUpdate();
        }

        public override bool ParaParser(string[] para_array) {
            // An int state needs only the target; a bool state needs both a target and a source.
            if (StateVar.ExpType == typeof (int)) {
                if (para_array.Length != 1) {
                    Debug.LogError("SET_INT|设置整数值 响应参数个数错误，应为1个参数！");
                    return false;
                }
            }
            else {
                if (para_array.Length != 2) {
                    Debug.LogError("SET_INT|设置整数值 响应参数个数错误，应为2个参数！");
                    return false;
                }
            }




            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    var targetBluint = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (targetBluint.GetType() == typeof (BlueInt)) {
                        _resultInt = (BlueInt) targetBluint;
                    }
                    else {
                        Debug.LogError("SET_INT|设置整数值  响应传入参数格式错误： " + para_array[0] +
                                       "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("SET_INT|设置整数值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("SET_INT|设置整数值  响应传入参数格式错误： " + para_array[0] + "，应为*开头的BlueInt变量，请检查参数填写！");
                return false;
            }
            if (para_array.Length > 1) {
                if (para_array[1].StartsWith("*")) {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                        var targetBluint = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (targetBluint.GetType() == typeof (BlueInt)) {
                            _blueInt = (BlueInt) targetBluint;
                        }
                        else {
                            Debug.LogError("SET_INT|设置整数值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                            return false;
                        }
                    }
                    else {
                        Debug.LogError("SET_INT|设置整数值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else {
                    try {
                        // int.Parse rejects decimals and values outside the int range, e.g. "2.5"
                        // and "3000000000" both throw and are logged.
                        _blueInt.Value = int.Parse(para_array[1]);
                    }
                    catch {
                        Debug.LogError("SET_INT|设置整数值  响应传入参数格式错误： " + para_array[1] + "，应为Int变量，请检查参数填写！");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Refreshes the switch and, for an int state, the source value, without writing the
        /// target.
        /// </summary>
        public override void Active() {
            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int)) {
                _switch = true;
                var value = (int) StateVar.GetValue();
                _blueInt.Value = value;
            }
        }

        public override void OnUpdate() {
            if (_switch) {
                _resultInt.Value = _blueInt.Value;
            }
        }
    }

    /// <summary>
    /// Writes a float source into an int target, dropping the fraction. The state variable only
    /// switches the node on or off.
    /// </summary>
    public class Blue_Action_SET_INT_FROM_FLOAT : BlueActionBehaviour {
        private bool _switch;
        private BlueFloat _blueFloat = new BlueFloat(); //输入FLOAT变量
        private BlueInt _resultInt = new BlueInt(); //输出结果

        public Blue_Action_SET_INT_FROM_FLOAT() {
            AddType(typeof (int));
            AddType(typeof (bool));
        }

        public override void Init(StateVariable state_variable) {

            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int)) {
                var value = (int) StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }

            if (_switch) OnUpdate();
        }

        /// <summary>
        /// Always takes two parameters: an int target, then a float source given either as a '*'
        /// name or as literal text.
        /// </summary>
        public override bool ParaParser(string[] para_array) {
            if (para_array.Length != 2) {
                Debug.LogError("SET_INT_FROM_FLOAT|通过浮点数设置整数值 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    var targetBluint = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (targetBluint.GetType() == typeof (BlueInt)) {
                        _resultInt = (BlueInt) targetBluint;
                    }
                    else {
                        Debug.LogError("SET_INT_FROM_FLOAT|通过浮点数设置整数值  响应传入参数格式错误： " + para_array[0] +
                                       "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("SET_INT_FROM_FLOAT|通过浮点数设置整数值  响应传入参数格式错误： " + para_array[0] +
                                   "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                Debug.LogError("SET_INT_FROM_FLOAT|通过浮点数设置整数值  响应传入参数格式错误： " + para_array[0] +
                               "，应为*开头的BlueInt变量，请检查参数填写！");
                return false;
            }

            if (para_array[1].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                    var targetBlueFloat = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (targetBlueFloat.GetType() == typeof (BlueFloat)) {
                        _blueFloat = (BlueFloat) targetBlueFloat;
                    }
                    else {
                        Debug.LogError("SET_INT_FROM_FLOAT|通过浮点数设置整数值  响应传入参数格式错误： " + para_array[1] +
                                       "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else {
                    Debug.LogError("SET_INT_FROM_FLOAT|通过浮点数设置整数值  响应传入参数格式错误： " + para_array[1] +
                                   "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else {
                try {
                    _blueFloat.Value = float.Parse(para_array[1]);
                }
                catch {
                    Debug.LogError("SET_INT_FROM_FLOAT|通过浮点数设置整数值  响应传入参数格式错误： " + para_array[1] +
                                   "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Refreshes the switch only; the conversion runs in OnUpdate.
        /// </summary>
        public override void Active() {
            if (StateVar.ExpType == typeof (bool)) {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int)) {
                var value = (int) StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
        }

        public override void OnUpdate() {
            if (_switch) {
                // The cast drops the fraction toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
                _resultInt.Value = (int)_blueFloat.Value;
            }
        }
    }
}
