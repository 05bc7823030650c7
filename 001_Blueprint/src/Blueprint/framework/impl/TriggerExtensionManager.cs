/*
 * Static map from trigger id to the input Type that InputTypeConfig resolves from a full type
 * name. Unlike the custom-trigger registry, it is global and not kept per project.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl
{   
    /// <summary>
    /// 触发器输入参管理器
    /// </summary>
    internal class TriggerExtensionManager
    {
        private static Dictionary<string, Type> _triggerTypeSet;

        static TriggerExtensionManager()
        {
            _triggerTypeSet = new Dictionary<string, Type>();            
        }

        /// <summary>
        /// 增加输入参数扩展
        /// </summary>
        /// <param name="id"></param>
        /// <param name="full_name"></param>
        /// <returns></returns>
        public static bool AddExtension(string id, string full_name)
        {
            Type type = InputTypeConfig.InputTypeGet(full_name);
            if (type == null)
            {
                return false;
            }
            // Dictionary.Add throws on an id that is already registered, so IsCreated should be
            // checked first. An unresolved type name returns false and stores nothing.
            _triggerTypeSet.Add(id, type);
            return true;
        }

        /// <summary>
        /// 是否已创建类型
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsCreated(string id)
        {
            if (_triggerTypeSet.ContainsKey(id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取类型
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Type GetTriggerType(string id)
        {
            if (_triggerTypeSet.ContainsKey(id))
            {
                return _triggerTypeSet[id];
            }
            return null;
        }

        private static void Clear()
        {
            _triggerTypeSet.Clear();
        }
    }
}
