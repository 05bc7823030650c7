/*
 * Keeps registered labels and input fields showing the current value of a variable or formula by
 * polling every frame. All bindings live in static maps keyed first by project name and then by
 * full name. On the first Add, a component of this class is attached to the main transform's game
 * object. Its Update compares each value's string form with the last string written and sets the
 * control's text only when they differ. BlueprintReset calls Clear() on a full reset, which also
 * destroys the component, and Clear(project_name) on a single-project reset, which keeps the
 * component running for the other projects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    class Blue_UGUI_Update : MonoBehaviour
    {
        /// <summary>
        /// Holds the label for each binding; its keys drive the label loop in Update.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Text>> _updateText = new Dictionary<string, Dictionary<string, Text>>();
        /// <summary>
        /// Variable bindings for labels: a name present here takes the variable path in Update, and
        /// any other name in _updateText is read as a formula.
        /// </summary>
        private static Dictionary<string, Dictionary<string, IBlueVar>> _blueVar = new Dictionary<string, Dictionary<string, IBlueVar>>();
        /// <summary>
        /// Formula text for each label binding, evaluated with FrameworkFormula.GetValueToString.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> _formulaText = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Last string written to each label, seeded with init_value; Update uses it to skip the
        /// text assignment when nothing has changed.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> _stringBackup = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// The next four maps mirror the four label maps above, for input fields.
        /// </summary>
        private static Dictionary<string, Dictionary<string, InputField>> _updateInputField = new Dictionary<string, Dictionary<string, InputField>>();
        private static Dictionary<string, Dictionary<string, IBlueVar>> _blueVarInputField = new Dictionary<string, Dictionary<string, IBlueVar>>();
        private static Dictionary<string, Dictionary<string, string>> _formulaTextInputField = new Dictionary<string, Dictionary<string, string>>();
        private static Dictionary<string, Dictionary<string, string>> _stringBackupInputField = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Component attached by Init; it is null until the first Add and becomes null again after
        /// Clear().
        /// </summary>
        private static Blue_UGUI_Update _instance = null;

        static Blue_UGUI_Update()
        {
            // Registers both overloads: the no-argument Clear for a full reset and the string
            // overload for a single-project reset.
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        private static void Init()
        {
            // StateGlobalVar.MAIN_TRANSFORM must be set before the first Add, since the component
            // is attached to its game object.
            _instance = StateGlobalVar.MAIN_TRANSFORM.gameObject.AddComponent<Blue_UGUI_Update>();
        }

        public static void Clear()
        {
            if (_instance != null)
            {
                // Destroying the component stops Update; the next Add creates a new one through
                // Init.
                UnityEngine.Object.Destroy(_instance);
                _instance = null;
            }

            // The per-project maps are dropped as well, so a name can be bound again to a new
            // control afterwards.
            _updateText.Clear();
            _blueVar.Clear();
            _formulaText.Clear();
            _stringBackup.Clear();

            _updateInputField.Clear();
            _blueVarInputField.Clear();
            _formulaTextInputField.Clear();
            _stringBackupInputField.Clear();
        }

        public static void Clear(string project_name)
        {
            // Removes only this project's data; the component stays alive, so bindings of other
            // projects keep updating.
            if (_updateText.ContainsKey(project_name))
            {
                _updateText.Remove(project_name);
            }

            if (_blueVar.ContainsKey(project_name))
            {
                _blueVar.Remove(project_name);
            }

            if (_formulaText.ContainsKey(project_name))
            {
                _formulaText.Remove(project_name);
            }

            if (_stringBackup.ContainsKey(project_name))
            {
                _stringBackup.Remove(project_name);
            }

            if (_updateInputField.ContainsKey(project_name))
            {
                _updateInputField.Remove(project_name);
            }

            if (_blueVarInputField.ContainsKey(project_name))
            {
                _blueVarInputField.Remove(project_name);
            }

            if (_formulaTextInputField.ContainsKey(project_name))
            {
                _formulaTextInputField.Remove(project_name);
            }

            if (_stringBackupInputField.ContainsKey(project_name))
            {
                _stringBackupInputField.Remove(project_name);
            }
        }

        private void Update()
        {
            // Every label of every project is checked each frame, so the cost grows with the
            // number of bindings.
            foreach (string project_name in _updateText.Keys)
            {
                foreach (string full_name in _updateText[project_name].Keys)
                {
                    //变量
                    if (_blueVar[project_name].ContainsKey(full_name))
                    {
                        // Example: with init_value "5" and a variable holding 5, the strings are
                        // equal and the label keeps its current text; once the value becomes 6,
                        // both the backup and the label become "6".
                        if (_stringBackup[project_name][full_name] != _blueVar[project_name][full_name].GetValue().ToString())
                        {
                            _stringBackup[project_name][full_name] = _blueVar[project_name][full_name].GetValue().ToString();
                            _updateText[project_name][full_name].text = _stringBackup[project_name][full_name];
                        }
                    }
                    //公式
                    else
                    {
                        // Formula path: the formula is evaluated into a string and compared in the
                        // same way as a variable.
                        if (_stringBackup[project_name][full_name] != FrameworkFormula.GetValueToString(project_name, _formulaText[project_name][full_name]))
                        {
                            _stringBackup[project_name][full_name] = FrameworkFormula.GetValueToString(project_name, _formulaText[project_name][full_name]);
                            _updateText[project_name][full_name].text = _stringBackup[project_name][full_name];
                        }
                    }
                }
            }

            // Same check for input fields: the field's text is replaced whenever the bound value's
            // string form differs from the last one written.
            foreach (string project_name in _updateInputField.Keys)
            {
                foreach (string full_name in _updateInputField[project_name].Keys)
                {
                    //变量
                    if (_blueVarInputField[project_name].ContainsKey(full_name))
                    {
                        if (_stringBackupInputField[project_name][full_name] != _blueVarInputField[project_name][full_name].GetValue().ToString())
                        {
                            _stringBackupInputField[project_name][full_name] = _blueVarInputField[project_name][full_name].GetValue().ToString();
                            _updateInputField[project_name][full_name].text = _stringBackupInputField[project_name][full_name];
                        }
                    }
                    //公式
                    else
                    {
                        if (_stringBackupInputField[project_name][full_name] != FrameworkFormula.GetValueToString(project_name, _formulaTextInputField[project_name][full_name]))
                        {
                            _stringBackupInputField[project_name][full_name] = FrameworkFormula.GetValueToString(project_name, _formulaTextInputField[project_name][full_name]);
                            _updateInputField[project_name][full_name].text = _stringBackupInputField[project_name][full_name];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds a label to a variable. The first call creates the component, and later calls for a
        /// name already bound are ignored, so the first binding is kept.
        /// </summary>
        public static void Add(string project_name, string full_name, Text current_text, IBlueVar blue_var, string init_value)
        {
            if (_instance == null)
            {
                Init();
            }

            // A project's inner maps are created together, which keeps the four label maps keyed
            // alike so that Update can index them without failed lookups.
            if (!_updateText.ContainsKey(project_name))
            {
                _updateText.Add(project_name, new Dictionary<string, Text>());

                if (!_blueVar.ContainsKey(project_name))
                {
                    _blueVar.Add(project_name, new Dictionary<string, IBlueVar>());
                    _formulaText.Add(project_name, new Dictionary<string, string>());
                    _stringBackup.Add(project_name, new Dictionary<string, string>());
                }
            }

            if (!_updateText[project_name].ContainsKey(full_name))
            {
                _updateText[project_name].Add(full_name, current_text);

                // Storing the variable here is what makes Update treat this name as a variable
                // rather than a formula.
                if (!_blueVar[project_name].ContainsKey(full_name))
                {
                    _blueVar[project_name].Add(full_name, blue_var);
                    _stringBackup[project_name].Add(full_name, init_value);
                }
            }
        }

        /// <summary>
        /// Binds a label to a formula string, with the same creation and duplicate rules as the
        /// variable overload.
        /// </summary>
        public static void Add(string project_name, string full_name, Text current_text, string formula_var, string init_value)
        {
            if (_instance == null)
            {
                Init();
            }

            if (!_updateText.ContainsKey(project_name))
            {
                _updateText.Add(project_name, new Dictionary<string, Text>());

                if (!_blueVar.ContainsKey(project_name))
                {
                    _blueVar.Add(project_name, new Dictionary<string, IBlueVar>());
                    _formulaText.Add(project_name, new Dictionary<string, string>());
                    _stringBackup.Add(project_name, new Dictionary<string, string>());
                }
            }

            if (!_updateText[project_name].ContainsKey(full_name))
            {
                _updateText[project_name].Add(full_name, current_text);

                // The name is left out of _blueVar, which sends it down the formula branch in
                // Update.
                if (!_formulaText[project_name].ContainsKey(full_name))
                {
                    _formulaText[project_name].Add(full_name, formula_var);
                    _stringBackup[project_name].Add(full_name, init_value);
                }
            }
        }

        /// <summary>
        /// Input-field counterpart of the variable label overload; it writes into the input-field
        /// maps.
        /// </summary>
        public static void AddInputField(string project_name, string full_name, InputField current_text, IBlueVar blue_var, string init_value)
        {
            if (_instance == null)
            {
                Init();
            }

            if (!_updateInputField.ContainsKey(project_name))
            {
                _updateInputField.Add(project_name, new Dictionary<string, InputField>());

                if (!_blueVarInputField.ContainsKey(project_name))
                {
                    _blueVarInputField.Add(project_name, new Dictionary<string, IBlueVar>());
                    _formulaTextInputField.Add(project_name, new Dictionary<string, string>());
                    _stringBackupInputField.Add(project_name, new Dictionary<string, string>());
                }
            }

            if (!_updateInputField[project_name].ContainsKey(full_name))
            {
                _updateInputField[project_name].Add(full_name, current_text);

                if (!_blueVarInputField[project_name].ContainsKey(full_name))
                {
                    _blueVarInputField[project_name].Add(full_name, blue_var);
                    _stringBackupInputField[project_name].Add(full_name, init_value);
                }
            }
        }

        /// <summary>
        /// Input-field counterpart of the formula label overload.
        /// </summary>
        public static void AddInputField(string project_name, string full_name, InputField current_text, string formula_var, string init_value)
        {
            if (_instance == null)
            {
                Init();
            }

            if (!_updateInputField.ContainsKey(project_name))
            {
                _updateInputField.Add(project_name, new Dictionary<string, InputField>());

                if (!_blueVarInputField.ContainsKey(project_name))
                {
                    _blueVarInputField.Add(project_name, new Dictionary<string, IBlueVar>());
                    _formulaTextInputField.Add(project_name, new Dictionary<string, string>());
                    _stringBackupInputField.Add(project_name, new Dictionary<string, string>());
                }
            }

            if (!_updateInputField[project_name].ContainsKey(full_name))
            {
                _updateInputField[project_name].Add(full_name, current_text);

                if (!_formulaTextInputField[project_name].ContainsKey(full_name))
                {
                    _formulaTextInputField[project_name].Add(full_name, formula_var);
                    _stringBackupInputField[project_name].Add(full_name, init_value);
                }
            }
        }
    }
}
