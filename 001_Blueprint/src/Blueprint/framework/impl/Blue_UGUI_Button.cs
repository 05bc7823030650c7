/*
 * Button trigger that takes exactly one parameter, a dotted path that starts with the canvas name.
 * It registers SendEvent with ButtonEvent for that button, building the canvas's UI entries on
 * demand when the button is not yet known. The path is kept for ButtonID.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    public class Blue_UGUI_Button : BlueViewBehaviour
    {
        public string ButtonID
        {
            get { return _buttonID; }
        }

        /// <summary>
        /// Set only on a successful parse, so ButtonID stays empty after any failed ParaParser
        /// call.
        /// </summary>
        private string _buttonID = "";

        public Blue_UGUI_Button()
        {
            Record();
        }

        public override bool ParaParser(string[] para_array)
        {
            // Zero parameters or two or more are rejected before para_array[0] is read.
            if (para_array.Length != 1)
            {
                Debug.LogError("Blue_UGUI_Button|按钮 触发传入参数需要为1个，请检查传入参数！");
                return false;
            }

            // Fast path for a button already collected by an earlier CreateUGUI call.
            if (Blue_UGUI_Manager.IsCreatedButton(para_array[0]))
            {
                _buttonID = para_array[0];

                ButtonEvent.AddBtnEvent(ProjectName, para_array[0], SendEvent);
                return true;
            }

            // For "MainCanvas.Panel.OkBtn" the canvas looked up is "MainCanvas"; a path with no
            // dot is rejected.
            string[] name_array = para_array[0].Split('.');

            if (name_array.Length <= 1)
            {
                Debug.LogError("UGUI|按钮 触发传入参数应该为Canvas名 + 按钮层级完整路径，当前按钮名为：" + para_array[0] + "，请检查！");
                return false;
            }
            
            if (GameObjectTools.FindGameObject(name_array[0]) == null)
            {
                Debug.LogError("UGUI|按钮 触发传入参数错误，该Canvas在场景中无法找到，Canvas名：" + name_array[0] + "，请检查！");
                return false;
            }
            
            // After the canvas's UI is built, the full path must resolve to a button; otherwise
            // the parameter is reported as wrong.
            if (Blue_UGUI_Manager.CreateUGUI(name_array[0]))
            {
                if (Blue_UGUI_Manager.IsCreatedButton(para_array[0]))
                {
                    _buttonID = para_array[0];

                    ButtonEvent.AddBtnEvent(ProjectName, para_array[0], SendEvent);
                    return true;
                }
                else
                {
                    Debug.LogError("UGUI|按钮 触发传入参数错误，无法在场景中找到该按钮：" + para_array[0] + "，请检查！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("UGUI|按钮 触发传入参数错误，无法创建该UGUI元素：" + para_array[0] + "，请检查！");
                return false;
            }
        }
    }
}
