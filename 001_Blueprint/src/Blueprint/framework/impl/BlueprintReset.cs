/*
 * Keeps static lists of cleanup callbacks and runs them when a scene or project is reset.
 * AddImmediate stores one-shot callbacks per project name; Clear() runs all of them and
 * Clear(name) runs one project's, and each entry is dropped once it has run. AddContinuous
 * callbacks stay subscribed and run on every parameterless Clear. AddProjectContinuous callbacks
 * run from Clear(name), but only for a name recorded by AddProjectName, and that record is used up
 * each time. Exceptions thrown by immediate callbacks are swallowed.
 */
using System;
using System.Collections.Generic;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 蓝图重置类（清理数据、绑定等）
    /// </summary>
    public class BlueprintReset
    {
        /// <summary>
        /// Maps a project name to a combined delegate. Entries leave this map only after they have
        /// been invoked by one of the Clear overloads.
        /// </summary>
        private static Dictionary<string, Action> _immediateClear = new Dictionary<string, Action>();

        /// <summary>
        /// 持续性清理方法，设定一次后就不需要设定清理了，场景改变后被清理掉
        /// </summary>
        private static Action _continuousClear = null;
        private static Action<string> _continuousProjectClear = null;
        /// <summary>
        /// 项目名链表
        /// </summary>
        private static List<string> _projectNameList = new List<string>();

        /// <summary>
        /// 添加立即生效的重置
        /// </summary>
        public static void AddImmediate(string project_name, Action clear_method)
        {
            //清理字典里有该项目开头的，如果有，则额外追加
            if (_immediateClear.ContainsKey(project_name))
            {
                // The += combines delegates, so several callbacks registered under the same
                // project run in the order they were added.
                _immediateClear[project_name] += clear_method;
            }
            else
            {
                _immediateClear.Add(project_name, new Action(clear_method));
            }
        }

        /// <summary>
        /// 添加项目名，项目名添加后会被持续性清理方法持续绑定
        /// </summary>
        public static void AddProjectName(string project_name)
        {
            if (!_projectNameList.Contains(project_name))
            {
                _projectNameList.Add(project_name);
            }
        }

        /// <summary>
        /// 添加持续类型的重置
        /// </summary>
        public static void AddContinuous(Action clear_method)
        {
            // Nothing in this class ever unsubscribes from this delegate, so every callback added
            // here runs on each parameterless Clear.
            _continuousClear += clear_method;
        }

        /// <summary>
        /// 添加带项目名的持续类型的重置
        /// </summary>
        public static void AddProjectContinuous(Action<string> clear_method)
        {
            // These callbacks receive the project name. They run only from Clear(string), never
            // from the parameterless Clear.
            _continuousProjectClear += clear_method;
        }

        /// <summary>
        /// 清理
        /// </summary>
        public static void Clear()
        {
            //立即清理
            List<string> keys = new List<string>(_immediateClear.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (_immediateClear[keys[i]] != null)
                {
                    try
                    {
                        // If one delegate in a combined chain throws, the delegates after it in
                        // that chain are skipped, because the catch wraps the whole Invoke.
                        _immediateClear[keys[i]].Invoke();
                    }
                    catch
                    {
                        //拦截报错，不做处理，原因是类初始化会被触碰清理导致的
                        //很显然初始化阶段会去清理上一个框架运行留下的东西，所以会调用到没有初始化的框架，导致报错
                    }
                }
            }
            // Every immediate entry is dropped, so each registered callback runs at most once.
            _immediateClear.Clear();

            //持续性清理将在场景切换后停用
            if (_continuousClear != null)
            {
                // Continuous callbacks run after all immediate ones. This overload neither touches
                // the project name list nor calls the project-continuous delegate.
                _continuousClear.Invoke();
            }
        }

        /// <summary>
        /// 清理（区分项目）
        /// </summary>
        public static void Clear(string project_name)
        {
            //立即清理
            if (_immediateClear.ContainsKey(project_name))
            {
                if (_immediateClear[project_name] != null)
                {
                    try
                    {
                        _immediateClear[project_name].Invoke();
                    }
                    catch
                    {
                        //拦截报错，不做处理，原因是类初始化会被触碰清理导致的
                        //很显然初始化阶段会去清理上一个框架运行留下的东西，所以会调用到没有初始化的框架，导致报错
                    }
                }
                // The entry is removed even when its delegate was null, so the next AddImmediate
                // for this name starts a new chain.
                _immediateClear.Remove(project_name);
            }

            //项目名被记录说明该持续性重置没有被清理，需要被清理
            if (_projectNameList.Contains(project_name))
            {
                // Removing the name means the project-continuous callbacks run only once for it. A
                // later Clear(name) skips them until AddProjectName records the name again.
                _projectNameList.Remove(project_name);
                if (_continuousProjectClear != null)
                {
                    _continuousProjectClear(project_name);
                }
            }
        }
    }
}
