/*
 * Static registry that maps action ids to behaviour types, resolving each full type name through
 * InputTypeConfig.InputTypeGet. Lookups return false or null for unknown ids.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// Action扩展管理器
    /// </summary>
    class ActionExtensionManager
    {
        private static Dictionary<string, Type> _actionTypeSet = new Dictionary<string, Type>();

        static ActionExtensionManager()
        {

        }

        /// <summary>
        /// 注册自定义的行为响应
        /// </summary>
        /// <param name="id"></param>
        /// <param name="full_name"></param>
        public static bool AddExtension(string id, string full_name)
        {
            // A name that cannot be resolved returns false before anything is stored.
            Type t = InputTypeConfig.InputTypeGet(full_name);
            if (t == null)
            {
                return false;
            }
            // Dictionary.Add throws ArgumentException when the id is already registered.
            _actionTypeSet.Add(id, t);
            return true;
        }

        public static bool IsCreated(string id)
        {
            if (_actionTypeSet.ContainsKey(id))
            {
                return true;
            }
            return false;
        }

        public static Type GetActionType(string id)
        {
            if (_actionTypeSet.ContainsKey(id))
            {
                return _actionTypeSet[id];
            }
            return null;
        }

        private static void Clear()
        {
            _actionTypeSet.Clear();
        }
    }
}
