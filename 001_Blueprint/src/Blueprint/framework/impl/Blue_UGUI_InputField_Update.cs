/*
 * Turns text typed into an input field into a typed value and stores it either in a named formula
 * variable or in a variable object, depending on which constructor built the instance. The target
 * type is fixed once in the constructor. Each edit is converted through
 * BlueDataConvert.ConvertValue and stored only when conversion succeeds; otherwise an error with
 * the converter's message is logged and the value stays as it was. Add keeps the field so that
 * Clear can later strip its listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    public class Blue_UGUI_InputField_Update
    {
        private Blueprint.framework.api.IBlueVar _blueVar;
        private Type _t;
        private InputField _instance;

        private string _formulaVar = "";
        private string _projectName = "";

        public Blue_UGUI_InputField_Update(string project_name, string formula_var)
        {
            _projectName = project_name;
            _formulaVar = formula_var;
            // Pairs with OnFormulaChange; _blueVar stays null in this case.
            _t = FrameworkFormula.GetCurrentType(_projectName, formula_var);
        }

        public Blue_UGUI_InputField_Update(string project_name, Blueprint.framework.api.IBlueVar blue_var)
        {
            _projectName = project_name;
            _blueVar = blue_var;
            // Pairs with OnBlueVarChange; _formulaVar stays empty in this case.
            _t = blue_var.VarType;
        }

        public void Add(InputField input)
        {
            this._instance = input;
        }

        public void OnFormulaChange(string value)
        {
            string error = "";
            object good_value = null;
            if (BlueDataConvert.ConvertValue(_t, value, out good_value, ref error))
            {
                FrameworkFormula.ChangeValue(_projectName, _formulaVar, good_value);
            }
            else
            {
                Debug.LogError("InputField输入类型错误，数据转化失败： " + error);
            }
        }

        public void OnBlueVarChange(string value)
        {
            string error = "";
            object good_value = null;
            if (BlueDataConvert.ConvertValue(_t, value, out good_value, ref error))
            {
                _blueVar.SetValue(good_value);
            }
            else
            {
                Debug.LogError("InputField输入类型错误，数据转化失败： " + error);
            }
        }

        public void Clear()
        {
            if (_instance != null)
            {
                // Removes every listener on the field, not only the ones tied to this object.
                _instance.onValueChanged.RemoveAllListeners();
                _instance = null;
            }
        }
    }
}
