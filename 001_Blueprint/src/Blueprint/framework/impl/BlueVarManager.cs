/*
 * Keeps the registry of variable kinds and the per-project variables built from it. Init must run
 * first: it reads type keys and class names from a table, resolves each class through
 * InputTypeConfig, and records the class name and the value type the class reports. CreateVar then
 * instantiates the class for a key, names the instance and files it under a project. IsCreated and
 * GetBlueVar look in StateGlobalVar.ActiveProjectName. Resets clear only the variables; the type
 * registry survives.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;
using Blueprint.framework.api;

namespace Blueprint.framework.impl {
    public class BlueVarManager {
        /// <summary>
        /// Project name to a map from variable name to variable; names are matched with exact case.
        /// </summary>
        private static Dictionary<string, Dictionary<string, IBlueVar>> _blueVarSet;
        /// <summary>
        /// Lower-cased type key to the value type its class reports, for example typeof(Rect) for a
        /// class whose VarType is Rect.
        /// </summary>
        private static Dictionary<string, Type> _allowTypeDic;
        private static Dictionary<string, string> _blueVarClassDic;

        /// <summary>
        /// Runs once, on first use of the class, so the reset hooks exist only from then on; one
        /// Clear overload handles full resets and the other handles a single project.
        /// </summary>
        static BlueVarManager() {
            _blueVarSet = new Dictionary<string, Dictionary<string, IBlueVar>>();
            _allowTypeDic = new Dictionary<string, Type>();
            _blueVarClassDic = new Dictionary<string, string>();

            BlueprintReset.AddContinuous(Clear);
            //清除项目相关数据。（可以清除：变量管理器、函数管理器、按钮管理器、流程树管理器）
            BlueprintReset.AddProjectContinuous(Clear);
        }

        /// <summary>
        /// Returns the variable class, not the value type that GetVarType gives; the key is not
        /// lower-cased here, so a mixed-case key is not found.
        /// </summary>
        public static Type BlueVarTypeGet(string str) {
            if (!_allowTypeDic.ContainsKey(str))
                return null;
            string type = _blueVarClassDic[str];
            return InputTypeConfig.InputTypeGet(type);
        }


        public static bool Init(BlueTable table) {
            //初始化表格数据
            for (int i = 0; i < table.RowCount; i++) {
                // Column 0 is the type key, trimmed and lower-cased so later lookups ignore case;
                // column 1 is the class name, only trimmed, and rows with either cell blank are
                // skipped.
                var type = table[i][0].Trim().ToLower();
                var className = table[i][1].Trim();
                if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(className)) {
                    //InputTypeConfig.InputTypeGet(className)：用来测试是否存在该类型
                    var t = InputTypeConfig.InputTypeGet(className);
                    if (t == null) {
                        FrameworkErrorManager.Add(FrameworkError.Error(table.Pos(i, 1), "BlueVar变量类型：" + className + "，该BlueVar变量类型不存在，未在系统中实现！", table.FilePath));
                        // Stops at the first bad row. Rows before it stay registered, and running
                        // Init again over the same table fails on the first key already present.
                        return false;
                    }
                    if (!_blueVarClassDic.ContainsKey(type)) {
                        _blueVarClassDic.Add(type, className);
                    } else {
                        FrameworkErrorManager.Add(FrameworkError.Error(table.Pos(i, 0), "BlueVar变量类型：" + type + "，该BlueVar变量已创建！", table.FilePath));
                        return false;
                    }
                    // A throwaway instance is built only to read VarType, so each listed class
                    // needs a public parameterless constructor.
                    var val = (IBlueVar) Activator.CreateInstance(t);
                    if (!_allowTypeDic.ContainsKey(type)) {
                        _allowTypeDic.Add(type, val.VarType);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 创建变量
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="type">类型</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public static bool CreateVar(string project_name ,string name_id, string type, object value) {
            type = type.ToLower();
            if (!HasThisType(type)) {
                FrameworkErrorManager.Add(FrameworkError.Error("", "框架变量类型：" + type + "，该变量类型未在BlueVar变量扩展表中定义，请检查配置文件或者联系管理员！", "系统变量扩展/BlueVar变量扩展.xls"));
                return false;
            }

            var t = InputTypeConfig.InputTypeGet(_blueVarClassDic[type]);
            if (t == null) {
                FrameworkErrorManager.Add(FrameworkError.Error("", "框架变量类型：" + _blueVarClassDic[type] + "，该框架变量类型不存在，未在系统中实现，请联系管理员！", "系统变量扩展/BlueVar变量扩展.xls"));
                return false;
            }
            var bv = (IBlueVar) Activator.CreateInstance(t);

            bv.Name = name_id;
            // The value goes through the variable's own SetValue and is not caught here, so a
            // mismatched value throws out of CreateVar; null may be ignored or stored, depending
            // on the class.
            bv.SetValue(value);
            if (!_blueVarSet.ContainsKey(project_name))
                _blueVarSet.Add(project_name, new Dictionary<string, IBlueVar>());
            // Dictionary.Add throws ArgumentException when name_id already exists in this project.
            _blueVarSet[project_name].Add(name_id, bv);
            return true;
        }

        /// <summary>
        /// 变量是否已经创建
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <returns></returns>
        public static bool IsCreated(string name_id) {
            // Uses the active project, unlike CreateVar, so a variable created for another project
            // is not seen until that project becomes active.
            string project_name = StateGlobalVar.ActiveProjectName;
            if (_blueVarSet.ContainsKey(project_name)) {
                if (_blueVarSet[project_name].ContainsKey(name_id))
                    return true;
                return false;
            }
            return false;
        }

        public static Type GetVarType(string type_str) {
            type_str = type_str.ToLower();
            return _allowTypeDic.ContainsKey(type_str) ? _allowTypeDic[type_str] : null;
        }

        public static bool HasThisType(string type_str) {
            type_str = type_str.ToLower();
            return _blueVarClassDic.ContainsKey(type_str);
        }

        public static IBlueVar GetBlueVar(string name_id) {
            string project_name = StateGlobalVar.ActiveProjectName;
            if (_blueVarSet.ContainsKey(project_name))
                return _blueVarSet[project_name].ContainsKey(name_id) ? _blueVarSet[project_name][name_id] : null;
            return null;
        }

        public static IBlueVar ChangeBlueVar(string name_id, IBlueVar new_var) {
            string project_name = StateGlobalVar.ActiveProjectName;
            if (_blueVarSet.ContainsKey(project_name) && _blueVarSet[project_name].ContainsKey(name_id)) {
                _blueVarSet[project_name][name_id] = new_var;
                return new_var;
            }
            return null;
        }

        /// <summary>
        /// Writes into an existing variable only. It returns false with error_info filled when the
        /// project or the name is missing, or when the variable's SetValue throws; for example,
        /// null into a Vector2 variable fails the unboxing. A Rect variable given null returns true
        /// and keeps its old rect.
        /// </summary>
        public static bool SetValue(string project_name ,string name_id, object value, ref string error_info) {
            if (_blueVarSet.ContainsKey(project_name) && _blueVarSet[project_name].ContainsKey(name_id)) {
                try {
                    _blueVarSet[project_name][name_id].SetValue(value);
                } catch {
                    error_info = "项目名："+project_name+"，BlueVar变量："+name_id+"，变量值："+(value != null ? value.ToString() : "null")+"，当前BlueVar类型："+_blueVarSet[project_name][name_id].VarType.ToString()+"，变量值与BlueVar类型不匹配，设置BlueVar变量出错！";
                    return false;
                }
                return true;
            }

            error_info = "项目名："+project_name+"，BlueVar变量："+name_id+"，该变量在当前BlueVar管理器中不存在！";
            return false;
        }

        public static object GetValue(string project_name ,string name_id) {
            // Returns null both for a missing variable and for one that holds null.
            return _blueVarSet.ContainsKey(project_name) && _blueVarSet[project_name].ContainsKey(name_id) ? _blueVarSet[project_name][name_id].GetValue() : null;
        }

        /// <summary>
        /// Removes the variables of every project; the type registry filled by Init stays.
        /// </summary>
        public static void Clear() {
            _blueVarSet.Clear();
        }

        public static void Clear(string project_name) {
            if (_blueVarSet.ContainsKey(project_name))
                _blueVarSet.Remove(project_name);
        }
    }
}
