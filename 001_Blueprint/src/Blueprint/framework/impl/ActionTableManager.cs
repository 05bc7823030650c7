/*
 * Static tables of actions kept per project: the type and the parameter list for each action id,
 * the live BlueActionBehaviour for each object and action id, and a record table keyed by state
 * variable name. Every add method keeps the first entry for a key and ignores later ones. The
 * static constructor registers the Clear methods with BlueprintReset, so a full reset destroys
 * every stored component and empties all tables, while a project reset removes only that project.
 * GetActionInstance also resolves package-prefixed ids.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 用来管理Action(行为响应)的类
    /// </summary>
    public class ActionTableManager
    {
        /// <summary>
        /// Project name, then action id, then behaviour type.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Type>> _actionTypeSet = new Dictionary<string, Dictionary<string, Type>>();
        /// <summary>
        /// Project name, then action id, then the raw parameter strings; public, so code outside
        /// this class reads and changes it directly.
        /// </summary>
        public static Dictionary<string, Dictionary<string, List<string>>> _actionParaSet = new Dictionary<string, Dictionary<string, List<string>>>();
        /// <summary>
        /// Project name, then object id, then action id, then the live component.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, BlueActionBehaviour>>> _actionBehaviour = new Dictionary<string, Dictionary<string, Dictionary<string, BlueActionBehaviour>>>();
        /// <summary>
        /// Project name, then state variable name, then the action to fire for it.
        /// </summary>
        private static Dictionary<string, Dictionary<string, BlueActionBehaviour>> _forStateRecord = new Dictionary<string, Dictionary<string, BlueActionBehaviour>>();

        static ActionTableManager()
        {
            // The overload of Clear passed to each call is the one that matches that method's
            // delegate parameter: the parameterless one clears everything, and the string one
            // clears one project.
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        /// <summary>
        /// 判断某个项目中是否创建了某响应ID
        /// </summary>
        /// <param name="project_name"></param>
        /// <param name="action_id"></param>
        /// <returns></returns>
        public static bool IsCreated(string project_name, string action_id)
        {
            if (_actionTypeSet.ContainsKey(project_name) && _actionTypeSet[project_name].ContainsKey(action_id))
            {
                return true;
            }
            return false;
        }

        public static void AddActionIndex(string project_name, string action_id, Type action_type)
        {
            if (!_actionTypeSet.ContainsKey(project_name))
            {
                _actionTypeSet.Add(project_name, new Dictionary<string, Type>());
            }
            // A second registration of the same id is ignored, so the first type stays.
            if (!_actionTypeSet[project_name].ContainsKey(action_id))
            {
                _actionTypeSet[project_name].Add(action_id, action_type);
            }
        }

        /// <summary>
        /// 添加行为的参数
        /// </summary>
        /// <param name="action_id"></param>
        /// <param name="action_para"></param>
        public static void AddActionPara(string project_name, string action_id, List<string> action_para)
        {
            if (!_actionParaSet.ContainsKey(project_name))
            {
                _actionParaSet.Add(project_name, new Dictionary<string, List<string>>());
            }
            if (!_actionParaSet[project_name].ContainsKey(action_id))
            {
                // The list object itself is stored, so later changes to it by the caller show up
                // in lookups.
                _actionParaSet[project_name].Add(action_id, action_para);
            }
        }

        /// <summary>
        /// 获取行为的类型
        /// </summary>
        /// <param name="action_id"></param>
        /// <returns></returns>
        public static Type GetActionType(string project_name, string action_id)
        {
            if (_actionTypeSet.ContainsKey(project_name) && _actionTypeSet[project_name].ContainsKey(action_id))
            {
                return _actionTypeSet[project_name][action_id];
            }
            return null;
        }

        /// <summary>
        /// 获取行为的参数
        /// </summary>
        /// <param name="action_id"></param>
        /// <param name="int_para"></param>
        /// <returns></returns>
        public static string GetActionPara(string project_name, string action_id, int index)
        {
            if (_actionParaSet.ContainsKey(project_name) && _actionParaSet[project_name].ContainsKey(action_id))
            {
                // An index past the end of the list throws ArgumentOutOfRangeException; an unknown
                // project or action gives "".
                return _actionParaSet[project_name][action_id][index];
            }
            return "";
        }

        /// <summary>
        /// 添加行为响应的实例
        /// </summary>
        /// <param name="project_name"></param>
        /// <param name="object_id"></param>
        /// <param name="action_id"></param>
        /// <param name="instance"></param>
        public static void AddActionInstance(string project_name, string object_id, string action_id, BlueActionBehaviour instance)
        {
            if (!_actionBehaviour.ContainsKey(project_name))
            {
                _actionBehaviour.Add(project_name, new Dictionary<string, Dictionary<string, BlueActionBehaviour>>());
            }
            if (!_actionBehaviour[project_name].ContainsKey(object_id))
            {
                _actionBehaviour[project_name].Add(object_id, new Dictionary<string, BlueActionBehaviour>());
            }
            // A second instance for the same project, object and action is ignored.
            if (!_actionBehaviour[project_name][object_id].ContainsKey(action_id))
            {
                _actionBehaviour[project_name][object_id].Add(action_id, instance);
            }
        }

        /// <summary>
        /// 获取项目的某个对象ID下的某个响应actionid的实例
        /// </summary>
        /// <param name="project_name"></param>
        /// <param name="object_id"></param>
        /// <param name="action_id"></param>
        /// <returns></returns>
        public static BlueActionBehaviour GetActionInstance(string project_name, string object_id, string action_id, string package_name)
        {
            if (!_actionBehaviour.ContainsKey(project_name))
            {
                return null;
            }
            // With a package, "package:object" is tried first and the plain object id after it; in
            // each, "package:action" comes before the plain action id. Example: package P, object
            // O, action A looks up P:O with P:A and then A. Only when P:O is absent does it try O
            // with P:A and then A. If P:O exists but has neither action, the result is null and O
            // is not checked.
            if (package_name != "")
            {
                string newObjectID = package_name + ":" + object_id;
                string newStateID = package_name + ":" + action_id;
                if (_actionBehaviour[project_name].ContainsKey(newObjectID))
                {
                    if (_actionBehaviour[project_name][newObjectID].ContainsKey(newStateID))
                    {
                        return _actionBehaviour[project_name][newObjectID][newStateID];
                    }
                    else if (_actionBehaviour[project_name][newObjectID].ContainsKey(action_id))
                    {
                        return _actionBehaviour[project_name][newObjectID][action_id];
                    }
                    return null;
                }
                else if (_actionBehaviour[project_name].ContainsKey(object_id))
                {
                    //如果object中没有状态属性过滤后的ID，则看看状态属性是否在原ObjectID上
                    if (_actionBehaviour[project_name][object_id].ContainsKey(newStateID))
                    {
                        return _actionBehaviour[project_name][object_id][newStateID];
                    }
                    //如果包过滤后的状态属性没找到，则寻找原ID的状态
                    else if (_actionBehaviour[project_name][object_id].ContainsKey(action_id))
                    {
                        return _actionBehaviour[project_name][object_id][action_id];
                    }
                    return null;
                }
                else
                {
                    //如果包过滤结果下的Object和State都找不到，则返回空。
                    return null;
                }
            }

            // Without a package, only the exact object and action ids are used.
            if (_actionBehaviour[project_name].ContainsKey(object_id))
            {
                if (_actionBehaviour[project_name][object_id].ContainsKey(action_id))
                {
                    return _actionBehaviour[project_name][object_id][action_id];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// 添加状态行为的记录（用于在编辑器中记录响应值）
        /// </summary>
        /// <param name="project_name"></param>
        /// <param name="action_variable"></param>
        /// <param name="action"></param>
        public static void AddStateAction(string project_name, string action_variable, BlueActionBehaviour action)
        {
            if (!_forStateRecord.ContainsKey(project_name))
            {
                _forStateRecord.Add(project_name, new Dictionary<string, BlueActionBehaviour>());
            }
            if (!_forStateRecord[project_name].ContainsKey(action_variable))
            {
                // The first action recorded for a variable is kept.
                _forStateRecord[project_name].Add(action_variable, action);
            }
        }

        /// <summary>
        /// 设置某个状态值的响应
        /// </summary>
        /// <param name="project_name"></param>
        /// <param name="action_variable"></param>
        public static void SetActionState(string project_name, string action_variable)
        {
            // Fires the action through Action, so its parameters are refreshed first; an unknown
            // project or variable does nothing.
            if (_forStateRecord.ContainsKey(project_name) && _forStateRecord[project_name].ContainsKey(action_variable))
            {
                _forStateRecord[project_name][action_variable].Action();
            }
        }

        /// <summary>
        /// Each component's enabled is set to the argument: true turns every instance on and false
        /// turns them all off.
        /// </summary>
        public static void Sleep(bool sleeping)
        {
            //睡眠
            List<string> project_list = new List<string>(_actionBehaviour.Keys);
            for (int i = 0; i < project_list.Count; i++)
            {
                List<string> object_list = new List<string>(_actionBehaviour[project_list[i]].Keys);
                for (int j = 0; j < object_list.Count; j++)
                {
                    List<string> action_list = new List<string>(_actionBehaviour[project_list[i]][object_list[j]].Keys);
                    for (int k = 0; k < action_list.Count; k++)
                    {
                        _actionBehaviour[project_list[i]][object_list[j]][action_list[k]].enabled = sleeping;
                    }
                }
            }
        }

        /// <summary>
        /// Full reset: the components are destroyed first and the tables emptied after, so every
        /// stored instance is reached.
        /// </summary>
        private static void Clear()
        {
            _actionTypeSet.Clear();
            _actionParaSet.Clear();
            List<string> project_list = new List<string>(_actionBehaviour.Keys);
            for (int i = 0; i < project_list.Count; i++)
            {
                List<string> object_list = new List<string>(_actionBehaviour[project_list[i]].Keys);
                for (int j = 0; j < object_list.Count; j++)
                {
                    List<string> action_list = new List<string>(_actionBehaviour[project_list[i]][object_list[j]].Keys);
                    for (int k = 0; k < action_list.Count; k++)
                    {
                        // UnityEngine.Object.Destroy removes the component at the end of the
                        // current frame, not at once.
                        UnityEngine.Object.Destroy(_actionBehaviour[project_list[i]][object_list[j]][action_list[k]]);
                    }
                }
            }
            _actionBehaviour.Clear();
            _forStateRecord.Clear();
        }

        /// <summary>
        /// Removes one project from every table and destroys its components; other projects are
        /// untouched.
        /// </summary>
        private static void Clear(string project_name)
        {
            if (_actionTypeSet.ContainsKey(project_name))
            {
                _actionTypeSet.Remove(project_name);
            }
            if (_actionParaSet.ContainsKey(project_name))
            {
                _actionParaSet.Remove(project_name);
            }
            if (_actionBehaviour.ContainsKey(project_name))
            {
                List<string> object_list = new List<string>(_actionBehaviour[project_name].Keys);
                for (int j = 0; j < object_list.Count; j++)
                {
                    List<string> action_list = new List<string>(_actionBehaviour[project_name][object_list[j]].Keys);
                    for (int k = 0; k < action_list.Count; k++)
                    {
                        UnityEngine.Object.Destroy(_actionBehaviour[project_name][object_list[j]][action_list[k]]);
                    }
                }
                _actionBehaviour.Remove(project_name);
            }
            if (_forStateRecord.ContainsKey(project_name))
            {
                _forStateRecord.Remove(project_name);
            }
        }
    }
}
