/*
 * Holds one named window's numbered controls, along with tables for extra, scroll and grouped
 * controls, plus static toggle, slider and toolbar tables that every window shares. For a given
 * index, AddType must run before AddRect, because AddType is what creates the control. Remove
 * drops the control from both the map and the sorted index list. The lookup methods read the
 * shared tables and report through has_value whether the id was present. GetStateString packs the
 * skin string and the window id, optionally suffixed by a group index, into a small map.
 */
using Motion.MotionPlatform;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class PanelWindow
    {
        public PanelWindow(string window_name)
        {
            this.WindowName = window_name;
        }

        /// <summary>
        /// Creates the control only on first use and names it after the window and index, so window
        /// "Main" with index 3 gives "Main_3". It then re-sorts ComponentIndex so the list stays
        /// ascending and in step with ComponentDic. The type is overwritten on every call,
        /// including for an existing control.
        /// </summary>
        public void AddType(int index, GUIType type)
        {
            if (!this.ComponentDic.ContainsKey(index))
            {
                PanelComponent item = new PanelComponent(this.WindowName + "_" + index);
                this.ComponentDic.Add(index, item);
                this.ComponentIndex.Add(index);
                this.ComponentIndex.Sort();
            }
            this.ComponentDic[index].ComponentType = type;
        }

        public bool GetToggleVlaue(string id, ref bool has_value)
        {
            if (ToggleValue.ContainsKey(id))
            {
                has_value = true;
                return ToggleValue[id];
            }
            has_value = false;
            return false;
        }

        /// <summary>
        /// Returns -1 with has_value set to false when the id is absent, so callers should check
        /// has_value rather than the returned number.
        /// </summary>
        public int GetToolbarVlaue(string id, ref bool has_value)
        {
            if (ToolbarValue.ContainsKey(id))
            {
                has_value = true;
                return ToolbarValue[id];
            }
            has_value = false;
            return -1;
        }

        public Dictionary<string, string> GetStateString(string tmpGroupIndex)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("Skin", this.SkinString);
            // An empty group index yields the bare window name; otherwise "Main" with group "2"
            // becomes "Main_2".
            if (tmpGroupIndex == string.Empty)
            {
                dictionary.Add("Index", this.WindowName);
            }
            else
            {
                dictionary.Add("Index", this.WindowName + "_" + tmpGroupIndex);
            }
            return dictionary;
        }

        public float GetSliderVlaue(string id, ref bool has_value)
        {
            if (SliderValue.ContainsKey(id))
            {
                has_value = true;
                return SliderValue[id];
            }
            has_value = false;
            return -1f;
        }

        public void Remove(int index)
        {
            // Index 0 is never removed; any other index is dropped only if it appears in
            // ComponentIndex.
            if (index != 0)
            {
                int position = this.ComponentIndex.IndexOf(index);
                if (position != -1)
                {
                    this.ComponentIndex.RemoveAt(position);
                    if (this.ComponentDic.ContainsKey(index))
                    {
                        this.ComponentDic.Remove(index);
                    }
                }
            }
        }

        /// <summary>
        /// The index must already exist through AddType, otherwise the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public void AddRect(int index, string rect_str, Rect rect_value)
        {
            this.ComponentDic[index].RectStr = rect_str;
            this.ComponentDic[index].RectValue = rect_value;
        }
        //保存控件
        public Dictionary<int, PanelComponent> ComponentDic = new Dictionary<int, PanelComponent>();

        public List<int> ComponentIndex = new List<int>();

        public Dictionary<string, List<int>> GroupDeleteUpdateDic = new Dictionary<string, List<int>>();

        public Dictionary<string, List<int>> GroupIDDic = new Dictionary<string, List<int>>();

        public Dictionary<string, Dictionary<int, PanelComponent>> ADDGroupDic = new Dictionary<string, Dictionary<int, PanelComponent>>();

        public Dictionary<string, List<int>> ADDGroupIDIndex = new Dictionary<string, List<int>>();

        public Dictionary<string, PanelComponent> ExtComponentDic = new Dictionary<string, PanelComponent>();

        public List<string> ExtComponentIndex = new List<string>();

        public Dictionary<string, ScrollViewComponent> ScrollDic = new Dictionary<string, ScrollViewComponent>();

        public List<string> ScrollIndex = new List<string>();

        public string SkinString = string.Empty;

        public GUISkin WindowSkin;

        public string WindowName = string.Empty;

        /// <summary>
        /// These tables are static, so they are shared by all windows, and an id must be unique
        /// across every window.
        /// </summary>
        public static Dictionary<string, bool> ToggleValue = new Dictionary<string, bool>();

        public static Dictionary<string, float> SliderValue = new Dictionary<string, float>();

        public static Dictionary<string, int> ToolbarValue = new Dictionary<string, int>();
        public string _windowGroupID = string.Empty;
    }
}
