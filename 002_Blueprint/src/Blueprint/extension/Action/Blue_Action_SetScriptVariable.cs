/*
 * Writes a value into a public field or property of a component on a scene object, finding
 * everything by name through reflection. ParaParser resolves the object, the component type name,
 * the member name and the value source, and checks up front that the component and the member
 * exist. OnUpdate repeats the lookup with the current names, because each name may be a shared
 * variable that changes after parsing. SetVariable then assigns either a shared variable's value
 * or a literal converted to the member's type. Init and Active both write immediately when the
 * bool state value is true.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Reflection;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 调用脚本的变量
    /// </summary>
    public class Blue_Action_SetScriptVariable : BlueActionBehaviour
    {
        /// <summary>
        /// Set only from a bool state value. Unlike the sibling nodes, this constructor registers
        /// no int type, and an int state leaves the switch unchanged.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Each of these three starts as a private holder for a literal. A "*" parameter replaces
        /// it with the shared variable, so later edits to that variable redirect OnUpdate to a
        /// different object, component or member.
        /// </summary>
        private BlueGameObject _gameobject = new BlueGameObject();
        private BlueString _className = new BlueString();
        private BlueString _variableName = new BlueString();

        /// <summary>
        /// True when the value comes from the "*" variable in _value, and false when it is the
        /// literal text in _varString. SetVariable uses exactly one of the two.
        /// </summary>
        private bool _isVar;
        private IBlueVar _value;
        private string _varString = string.Empty;

        public Blue_Action_SetScriptVariable()
            : base()
        {

        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Refreshes the switch and also writes immediately, so each activation with true sets the
        /// member once.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                OnUpdate();
            }
        }

        public override void OnUpdate()
        {
            // The lookup runs again on every update instead of being cached, because the object,
            // class name and member name can all be shared variables whose values change after
            // parsing.
            bool is_property = false;
            object custom_object = null;
            var ret = GetVariable(_gameobject.Value, _className.Value, _variableName.Value, out custom_object, out is_property);
            if (ret)
            {
                SetVariable(custom_object, _variableName.Value, is_property, _isVar, _varString, _value);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应参数个数错误，应该为4个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        _gameobject = (BlueGameObject)blue_var;
                    }
                    else
                    {
                        Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Trimmed so that stray spaces around a scene name do not break the lookup.
                _gameobject.Value = GameObjectTools.FindGameObject(para_array[0].Trim());
            }

            // Catches both a literal name that could not be found and a "*" variable that
            // currently holds no object.
            if (_gameobject.Value == null)
            {
                Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _className = (BlueString)blue_var;
                    }
                    else
                    {
                        Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Every space is removed, not just the outer ones, so "My Script" becomes
                // "MyScript" before it is used as a component type name.
                _className.Value =
                para_array[1].Trim().Replace(" ", string.Empty);
            }

            // The string overload of GetComponent finds the component type by name and returns
            // null on a miss.
            var obj = _gameobject.Value.GetComponent(_className.Value);
            if (obj == null)
            {
                Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[1] + "，该脚本在物体" + _gameobject.Value.name + "上无法获取到，请确认脚本名字及大小写格式是否正确！");
                return false;
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _variableName = (BlueString)blue_var;
                    }
                    else
                    {
                        Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The member name is stored as written; the match in GetVariable ignores case.
                _variableName.Value = para_array[2];
            }

            bool is_property = false;
            object custom_object = null;
            // Checks that the member exists at parse time, so a bad member name fails once here
            // instead of on every update.
            var ret = GetVariable(_gameobject.Value, _className.Value, _variableName.Value, out custom_object, out is_property);

            if (!ret)
            {
                return false;
            }

            if (para_array[3].StartsWith("*"))
            {
                // Stores the variable object itself, not its value, so SetVariable reads the value
                // current at each write.
                _isVar = true;
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    _value = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                }
                else
                {
                    Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVar = false;
                // Literal text is kept raw and converted only when it is written, against the
                // member's type at that moment.
                _varString = para_array[3].Trim();
            }
            return true;
        }

        /// <summary>
        /// Finds the named component on obj and reports whether var_name names one of its public
        /// fields or, failing that, one of its public properties; a field wins when both match.
        /// Names are compared ignoring case, so "speed" matches a field named Speed. Returns false,
        /// with custom_object null, when the component is missing.
        /// </summary>
        private bool GetVariable(GameObject obj, string class_name, string var_name, out object custom_object, out bool is_property)
        {

            custom_object = obj.GetComponent(class_name);

            // Default before any match; its value counts only when the method returns true.
            is_property = true;

            if (custom_object == null)
            {
                Debug.LogError("脚本（" + class_name + "）在物体（" + obj.name + "）上无法找到，请确认该物体在场景中存在，且脚本名字及大小写格式是否正确！");
                return false;
            }

            var type = custom_object.GetType();
            FieldInfo[] fields = type.GetFields();
            foreach (FieldInfo field in fields)
            {
                if (field.Name.ToLower() == var_name.ToLower())
                {
                    is_property = false;
                    return true;
                }
            }

            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                if (property.Name.ToLower() == var_name.ToLower())
                {
                    is_property = true;
                    return true;
                }
            }

            Debug.LogError("物体（" + obj.name + "）上的脚本（" + custom_object.ToString() + "）中无法查询到变量（" + var_name + "），请检查脚本名和变量名填写是否正确！");
            return false;
        }

        /// <summary>
        /// Assigns to the named member of obj. When is_var is true it uses the shared variable's
        /// current value; otherwise it converts var_string to the member's declared type with
        /// Convert.ChangeType, so "3" becomes 3 for an int field. Any exception from the lookup,
        /// the conversion or the assignment is caught and logged.
        /// </summary>
        private void SetVariable(object obj, string var_name, bool is_property, bool is_var, string var_string, IBlueVar blue_var)
        {
            try
            {
                var type = obj.GetType();
                var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;

                if (is_property)
                {
                    if (is_var)
                    {
                        // A shared variable's value is passed as it is, so its runtime type must
                        // already be assignable to the property. This path does no conversion.
                        type.GetProperty(var_name, flags).SetValue(obj, blue_var.GetValue(), null);
                    }
                    else
                    {
                        var result = Convert.ChangeType(var_string, type.GetProperty(var_name, flags).PropertyType);
                        type.GetProperty(var_name, flags).SetValue(obj, result, null);
                    }
                }
                else
                {
                    if (is_var)
                    {
                        type.GetField(var_name, flags).SetValue(obj, blue_var.GetValue());
                    }
                    else
                    {
                        var result = Convert.ChangeType(var_string, type.GetField(var_name, flags).FieldType);
                        type.GetField(var_name, flags).SetValue(obj, result);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("SET_SCRIPT_VARIABLE|设置脚本变量  响应设置变量时出错，请确认填写变量类型与脚本对应变量类型是相吻合的，错误原因：" + e.Message + "！");
                return;
            }
        }

        private GameObject FindGameObject(string name)
        {
            GameObject obj = null;
            string[] names = name.Split('/', '.');
            if (names.Length > 1)
            {
                for (int i = 0; i < names.Length; ++i)
                {
                    names[i] = names[i].Trim();
                    if (names[i] == string.Empty)
                    {
                        continue;
                    }
                    if (obj == null)
                    {
                        obj = GameObject.Find(names[i]);
                        if (obj == null)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        Transform child = obj.transform.Find(names[i]);
                        if (child == null)
                        {
                            return null;
                        }
                        obj = child.gameObject;
                    }
                }
            }
            else
            {
                return GameObject.Find(name);
            }
            return obj;
        }
    }
}
