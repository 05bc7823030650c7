/*
 * Registers SendEvent with ButtonEvent for a scene button whose dotted path is this trigger's own
 * TriggerID; para_array is never read. When the button is not yet known, the UI of its canvas is
 * built first and the lookup is tried again, and each failure is logged and returns false.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    public class Blue_Empty : BlueViewBehaviour
    {
        public Blue_Empty()
        {
            Record();
        }

        public override bool ParaParser(string[] para_array)
        {
            // Fast path: the button was already collected by an earlier CreateUGUI call.
            if (Blue_UGUI_Manager.IsCreatedButton(TriggerID))
            {
                ButtonEvent.AddBtnEvent(ProjectName, TriggerID, SendEvent);
                return true;
            }

            // The first segment is the canvas name, so "MainCanvas.Panel.OkBtn" gives
            // "MainCanvas"; an ID with no dot yields one segment and is rejected.
            string[] name_array = TriggerID.Split('.');

            if (name_array.Length <= 1)
            {
                Debug.LogError("EMPTY|空 触发 触发ID应为Canvas + 按钮层级完整路径，当前按钮名为：" + TriggerID + "，请检查！");
                return false;
            }
            
            if (GameObjectTools.FindGameObject(name_array[0]) == null)
            {
                Debug.LogError("EMPTY|空 触发 触发ID错误，该Canvas在场景中无法找到，Canvas名：" + name_array[0] + "，请检查！");
                return false;
            }

            // Builds the UI entries of that canvas and then checks again that the full path is now
            // a known button.
            if (Blue_UGUI_Manager.CreateUGUI(name_array[0]))
            {
                if (Blue_UGUI_Manager.IsCreatedButton(TriggerID))
                {
                    ButtonEvent.AddBtnEvent(ProjectName, TriggerID, SendEvent);
                    return true;
                }
                else
                {
                    Debug.LogError("EMPTY|空 触发 触发ID错误，无法在场景中找到该按钮：" + TriggerID + "，请检查！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("EMPTY|空 触发 触发ID错误，无法创建该UGUI元素：" + TriggerID + "，请检查！");
                return false;
            }
        }
    }
}
