/*
 * Holds process-wide project bookkeeping: the list of known project names, three project hooks
 * that callers assign and invoke, and a switch that passes one pause flag to the trigger, action
 * and UI managers. It also keeps one pending resume callback per project. Both Clear overloads are
 * registered with BlueprintReset, so a full reset empties the list and drops the hooks, while a
 * per-project reset only removes that project's name.
 */
using UnityEngine;
using System.Collections.Generic;
using Expression.impl;
using Blueprint.Data;
using System;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 全局函数类
    /// </summary>
	public class StateGlobalFunc
    {
        /// <summary>
        /// 工程载入完成事件
        /// </summary>
        public static Action<string> LoadProject = null;
        /// <summary>
        /// 工程卸载前事件
        /// </summary>
        public static Action<string> UnLoadProject = null;
        /// <summary>
        /// 工程初始化后事件
        /// </summary>
        public static Action<string> InitProject = null;
        /// <summary>
        /// 续写当前任务
        /// </summary>
        private static Dictionary<string, Action> _sketchSet = new Dictionary<string, Action>();
        /// <summary>
        /// 所有的工程名集合
        /// </summary>
        public static List<string> ProjectList = new List<string>();

        /// <summary>
        /// 静态初始化器
        /// </summary>
        static StateGlobalFunc()
        {
            // When the class is first used, SpCameraTexture.Load runs if its Switch is off.
            if (!SpCameraTexture.Switch)
            {
                SpCameraTexture.Load();
            }
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        /// <summary>
        /// 向工程列表中增加一个工程
        /// </summary>
        /// <param name="project_name"></param>
        public static void AddProject(string project_name)
        {
            // Keeps ProjectList free of duplicates; adding a name twice has no effect.
            if (!ProjectList.Contains(project_name))
            {
                ProjectList.Add(project_name);
            }
        }

        /// <summary>
        /// 判断是否拥有该工程
        /// </summary>
        /// <param name="project_name"></param>
        /// <returns></returns>
        public static bool HasProject(string project_name)
        {
            return ProjectList.Contains(project_name);
        }

        public static void InitBlueprintProject(string project_name)
        {
            // Only InitProject is invoked here; with no subscriber the call does nothing.
            if (InitProject != null)
            {
                InitProject(project_name);
            }
        }

        /// <summary>
        /// 清楚缓存
        /// </summary>
        private static void Clear()
        {
            // Leaves _sketchSet untouched, so pending callbacks outlive a full reset.
            ProjectList.Clear();
            LoadProject = null;
            UnLoadProject = null;
            InitProject = null;
        }

        private static void Clear(string project_name)
        {
            // A per-project reset only drops the name; the hooks stay assigned.
            ProjectList.Remove(project_name);
        }

        /// <summary>
        /// 激活工程
        /// </summary>
        /// <param name="sleeping">是否打开工程</param>
        public static void Sleep(bool sleeping)
        {
            // Passes the same flag to all three managers, in this order.
            TriggerTableManager.Sleep(sleeping);
            ActionTableManager.Sleep(sleeping);
            Blue_UGUI_Manager.Sleep(sleeping);
        }

        /// <summary>
        /// 添加工程续写，当工程断开时，用此方法调用
        /// </summary>
        /// <param name="project_name">工程名</param>
        /// <param name="call_back"></param>
        public static void AddSketchCallback(string project_name, Action call_back)
        {
            // Only one callback per project is kept; a new one replaces any pending one.
            if (_sketchSet.ContainsKey(project_name))
            {
                _sketchSet[project_name] = call_back;
            }
            else
            {
                _sketchSet.Add(project_name, call_back);
            }
        }

        /// <summary>
        /// 通知续打
        /// </summary>
        public static void SketchCall(string project_name)
        {
            if (_sketchSet.ContainsKey(project_name))
            {
                // The callback is removed after it returns, so a later SketchCall does nothing
                // until a new callback is added.
                _sketchSet[project_name]();
                _sketchSet.Remove(project_name);
            }
        }
	}
}
