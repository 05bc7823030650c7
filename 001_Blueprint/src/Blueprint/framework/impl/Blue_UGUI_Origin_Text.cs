/*
 * Remembers the text each input field or label showed before being bound, grouped by project name
 * and then by full variable name, and writes those texts back when a screen closes. Each control
 * type keeps two parallel maps, one for the control and one for its saved string, and fills them
 * together so every key in one exists in the other. Only the first registration of a name is kept,
 * so later calls cannot replace the saved original. Clear() restores and forgets every project;
 * Clear(project_name) does the same for one project.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class Blue_UGUI_Origin_Text
    {
        private Dictionary<string, Dictionary<string, InputField>> _inputField = new Dictionary<string, Dictionary<string, InputField>>();
        private Dictionary<string, Dictionary<string, string>> _inputString = new Dictionary<string, Dictionary<string, string>>();
        private Dictionary<string, Dictionary<string, Text>> _text = new Dictionary<string, Dictionary<string, Text>>();
        private Dictionary<string, Dictionary<string, string>> _textString = new Dictionary<string, Dictionary<string, string>>();

        public Blue_UGUI_Origin_Text()
        {

        }

        public void AddInputField(string project_name, string full_name, string ori_string, InputField input)
        {
            // The string map is created together with the control map, which the restore loops
            // rely on when they index both with the same keys.
            if (!_inputField.ContainsKey(project_name))
            {
                _inputField.Add(project_name, new Dictionary<string, InputField>());
                _inputString.Add(project_name, new Dictionary<string, string>());
            }

            // A duplicate full_name is ignored and the control and text from the first call are
            // kept; for example, registering "hp" with "100" and then with "80" restores "100".
            if (!_inputField[project_name].ContainsKey(full_name))
            {
                _inputField[project_name].Add(full_name, input);
                _inputString[project_name].Add(full_name, ori_string);
            }
        }

        public void AddText(string project_name, string full_name, string ori_string, Text text)
        {
            if (!_text.ContainsKey(project_name))
            {
                _text.Add(project_name, new Dictionary<string, Text>());
                _textString.Add(project_name, new Dictionary<string, string>());
            }

            if (!_text[project_name].ContainsKey(full_name))
            {
                _text[project_name].Add(full_name, text);
                _textString[project_name].Add(full_name, ori_string);
            }
        }
 
        //用于关闭界面时还原被修改的值
        public void Clear()
        {
            // Writes each saved string back, then empties both maps so a second Clear finds
            // nothing to restore.
            if (_inputField.Count > 0)
            {
                List<string> project_list = new List<string>(_inputField.Keys);
                for (int i = 0; i < project_list.Count; i++)
                {
                    List<string> full_var_list = new List<string>(_inputField[project_list[i]].Keys);
                    for (int j = 0; j < full_var_list.Count; j++)
                    {
                        _inputField[project_list[i]][full_var_list[j]].text = _inputString[project_list[i]][full_var_list[j]];
                    }
                }

                _inputField.Clear();
                _inputString.Clear();
            }

            if (_text.Count > 0)
            {
                List<string> project_list = new List<string>(_text.Keys);
                for (int i = 0; i < project_list.Count; i++)
                {
                    List<string> full_var_list = new List<string>(_text[project_list[i]].Keys);
                    for (int j = 0; j < full_var_list.Count; j++)
                    {
                        _text[project_list[i]][full_var_list[j]].text = _textString[project_list[i]][full_var_list[j]];
                    }
                }

                _text.Clear();
                _textString.Clear();
            }
        }

        //用于关闭界面时还原被修改的值
        public void Clear(string project_name)
        {
            // A project with no registered fields is skipped here; its labels are still handled
            // below.
            if (_inputField.ContainsKey(project_name))
            {
                List<string> full_var_list = new List<string>(_inputField[project_name].Keys);
                for (int j = 0; j < full_var_list.Count; j++)
                {
                    _inputField[project_name][full_var_list[j]].text = _inputString[project_name][full_var_list[j]];
                }

                // With the project removed, a later AddInputField for it starts a fresh map and
                // records whatever ori_string is passed at that time.
                _inputField.Remove(project_name);
                _inputString.Remove(project_name);
            }

            // Labels are restored independently of input fields, so a project may have either or
            // both.
            if (_text.ContainsKey(project_name))
            {
                List<string> full_var_list = new List<string>(_text[project_name].Keys);
                for (int j = 0; j < full_var_list.Count; j++)
                {
                    _text[project_name][full_var_list[j]].text = _textString[project_name][full_var_list[j]];
                }

                _text.Remove(project_name);
                _textString.Remove(project_name);
            }
        }
    }
}
