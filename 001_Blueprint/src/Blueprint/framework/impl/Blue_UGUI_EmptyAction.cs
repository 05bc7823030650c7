/*
 * Action that shows or hides a canvas, or one UI element on it, from the current value of its
 * state variable. ParaParser stores the canvas, an optional UI name and a show-all flag, and
 * builds the UI entries. Init and Active then read StateVar and pass the value, with those stored
 * fields, to Blue_UGUI_Manager.SetUGUIState. Only bool and Int32 values are acted on; any other
 * ExpType does nothing.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    class Blue_UGUI_EmptyAction : BlueActionBehaviour
    {
        /// <summary>
        /// Defaults to false when no flag parameter is given.
        /// </summary>
        private bool _showAll;

        /// <summary>
        /// Empty until ParaParser runs; set even when the canvas check that follows fails.
        /// </summary>
        private string _canvas = "";

        /// <summary>
        /// Stays empty when only a canvas is targeted.
        /// </summary>
        private string _ui = "";

        public Blue_UGUI_EmptyAction()
        {
            // Registers bool and Int32 as the two value types this action handles.
            AddType(typeof(bool));
            AddType(typeof(Int32));
        }

        /// <summary>
        /// Reads StateVar, not the state_variable argument, and applies its current value once.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                bool value = (bool)StateVar.GetValue();

                Blue_UGUI_Manager.SetUGUIState(ProjectName, _canvas, _ui, value, _showAll);
            }
            else if (StateVar.ExpType == typeof(Int32))
            {
                Int32 value = (Int32)StateVar.GetValue();

                Blue_UGUI_Manager.SetUGUIState(ProjectName, _canvas, _ui, value, _showAll);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length < 1 || para_array.Length > 3)
            {
                Debug.LogError("UGUI 响应参数个数错误，应该为1个、2个或3个参数！");
                return false;
            }

            // One parameter: the canvas alone, for example ["HUD"].
            if (para_array.Length == 1)
            {
                if (!Blue_UGUI_Manager.CreateUGUI(para_array[0]))
                {
                    Debug.LogError("UGUI 响应中，" + para_array[0] + "，该Canvas物体在场景中无法找到，请查看填写是否正确！");
                    return false;
                }

                _canvas = para_array[0];
            }
            else if (para_array.Length == 2)
            {
                _canvas = para_array[0];

                // Two parameters: a second value of "true" or "false" in any case is read as the
                // show-all flag, so ["HUD","TRUE"] sets _showAll to true and leaves _ui empty.
                // Anything else, such as ["HUD","Menu"], is taken as a UI name and checked
                // together with the canvas.
                if (para_array[1].ToLower() == "true" || para_array[1].ToLower() == "false")
                {
                    _showAll = Boolean.Parse(para_array[1].ToLower());

                    if (!Blue_UGUI_Manager.CreateUGUI(para_array[0]))
                    {
                        Debug.LogError("UGUI 响应中，" + para_array[0] + "，该Canvas物体在场景中无法找到，请查看填写是否正确！");
                        return false;
                    }
                }
                else
                {
                    _ui = para_array[1];
                    if (!Blue_UGUI_Manager.CreateUGUI(para_array[0], para_array[1]))
                    {
                        Debug.LogError("UGUI 响应中，Canvas: " + para_array[0] + "，UI: " + para_array[1] + "，该Canvas物体或者UI物体在场景中无法找到，请查看填写是否正确！");
                        return false;
                    }
                }
            }
            else
            {
                // Three parameters: canvas, UI name and flag. Boolean.Parse accepts "true" or
                // "false" in any case and with surrounding spaces; other text throws
                // FormatException, which is caught and reported.
                try
                {
                    _showAll = Boolean.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("UGUI响应中，是否全部显示参数: " + para_array[2] + "，该参数为布尔值，格式错误！");
                    return false;
                }

                _canvas = para_array[0];

                _ui = para_array[1];


                if (!Blue_UGUI_Manager.CreateUGUI(para_array[0], para_array[1]))
                {
                    Debug.LogError("UGUI响应中，Canvas: " + para_array[0] + "，UI: " + para_array[1] + "，该Canvas物体或者UI物体在场景中无法找到，请查看填写是否正确！");
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Same type dispatch as Init, run again each time the action is activated so the UI
        /// follows the current value.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                bool value = (bool)StateVar.GetValue();

                Blue_UGUI_Manager.SetUGUIState(ProjectName, _canvas, _ui, value, _showAll);
            }
            else if (StateVar.ExpType == typeof(Int32))
            {
                Int32 value = (Int32)StateVar.GetValue();

                Blue_UGUI_Manager.SetUGUIState(ProjectName, _canvas, _ui, value, _showAll);
            }
        }
    }
}
