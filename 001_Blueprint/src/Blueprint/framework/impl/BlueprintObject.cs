/*
 * Keeps per-project registries of scripted scene objects, their state machines and helper
 * GameObjects, all in static dictionaries. Objects are keyed by project then object ID, and state
 * machines by project, object ID and state ID. The first entry under a key is kept and later
 * duplicates are ignored. State machines can be looked up with a package prefix, which falls back
 * to unprefixed IDs. The static constructor registers both Clear overloads with BlueprintReset, so
 * a global reset empties everything and a project reset drops only that project, destroying its
 * helper GameObjects in both cases.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// Binds an ID and a scene GameObject to the state machines that drive it.
    /// </summary>
    public sealed class BlueprintObject
    {
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public GameObject BlueObj
        {
            get { return _blueObj; }
            set { _blueObj = value; }
        }

        public List<BlueprintFSM> StateFSM
        {
            get { return _blueFSM; }
            set { _blueFSM = value; }
        }

        /// <summary>
        /// Used as the ID when the parameterless constructor is called.
        /// </summary>
        private string _id = "EmptyObject";
        private GameObject _blueObj;
        private List<BlueprintFSM> _blueFSM = new List<BlueprintFSM>();

        public BlueprintObject() { }

        public BlueprintObject(string id, GameObject obj)
        {
            _id = id;
            _blueObj = obj;
        }

        /// <summary>
        /// Appends without checking, so the same machine can be listed twice.
        /// </summary>
        public void AddStateFSM(BlueprintFSM fsm)
        {
            _blueFSM.Add(fsm);
        }
    }

    class BlueprintObjectManager
    {
        /// <summary>
        /// Runs before the first use of the manager. Each registration takes the Clear overload
        /// that matches its delegate type.
        /// </summary>
        static BlueprintObjectManager()
        {
            _blueObjectSet = new Dictionary<string, Dictionary<string, BlueprintObject>>();
            _blueStateFSMSet = new Dictionary<string, Dictionary<string, Dictionary<string, BlueprintFSM>>>();
            _blueEmptyObjSet = new Dictionary<string, List<GameObject>>();

            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        /// <summary>
        /// project name → object ID → object.
        /// </summary>
        private static Dictionary<string, Dictionary<string, BlueprintObject>> _blueObjectSet;
        /// <summary>
        /// 判断蓝图物体类是否已经被创建
        /// </summary>
        /// <param name="project_name">项目名</param>
        /// <param name="object_id">物体标识</param>
        /// <returns>True 已创建 | False 未创建</returns>
        public static bool IsCreatedObject(string project_name, string object_id)
        {
            if (_blueObjectSet.ContainsKey(project_name) && _blueObjectSet[project_name].ContainsKey(object_id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加新的蓝图物体类
        /// </summary>
        /// <param name="project_name">项目ID</param>
        /// <param name="object_id">物体ID</param>
        /// <param name="object_class">物体类</param>
        public static void AddBlueObject(string project_name, string object_id, BlueprintObject object_class)
        {
            // Creates the project table when needed. An object ID that already exists keeps its
            // first object, and the new one is silently dropped.
            if (!_blueObjectSet.ContainsKey(project_name))
            {
                _blueObjectSet.Add(project_name, new Dictionary<string, BlueprintObject>());
            }
            if (!_blueObjectSet[project_name].ContainsKey(object_id))
            {
                _blueObjectSet[project_name].Add(object_id, object_class);
            }
        }

        /// <summary>
        /// 根据项目ID和物体ID来获取蓝图物体类
        /// </summary>
        /// <param name="project_name">项目名称</param>
        /// <param name="object_id">物体名称</param>
        /// <returns>相应的蓝图物体类</returns>
        public static BlueprintObject GetBlueObj(string project_name, string object_id)
        {
            // Returns null when either the project or the object ID is unknown.
            if (_blueObjectSet.ContainsKey(project_name) && _blueObjectSet[project_name].ContainsKey(object_id))
            {
                return _blueObjectSet[project_name][object_id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// project name → object ID → state ID → state machine.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, BlueprintFSM>>> _blueStateFSMSet;

        /// <summary>
        /// 判断蓝图状态机是否已经被创建
        /// </summary>
        /// <param name="project_name">项目名称</param>
        /// <param name="object_id">物体标识</param>
        /// <param name="state_id">状态标识</param>
        /// <returns>True 已创建 | False 未创建</returns>
        public static bool IsCreatedStateFSM(string project_name, string object_id, string state_id)
        {
            if (
                _blueStateFSMSet.ContainsKey(project_name)
                && _blueStateFSMSet[project_name].ContainsKey(object_id)
                && _blueStateFSMSet[project_name][object_id].ContainsKey(state_id)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加蓝图状态机
        /// </summary>
        /// <param name="project_name">项目名</param>
        /// <param name="object_id">物体ID</param>
        /// <param name="state_id">状态ID</param>
        /// <param name="fsm">状态机</param>
        public static void AddStateFSM(string project_name, string object_id, string state_id, BlueprintFSM fsm)
        {
            if (!_blueStateFSMSet.ContainsKey(project_name))
            {
                _blueStateFSMSet.Add(project_name, new Dictionary<string, Dictionary<string, BlueprintFSM>>());
            }
            if (!_blueStateFSMSet[project_name].ContainsKey(object_id))
            {
                _blueStateFSMSet[project_name].Add(object_id, new Dictionary<string, BlueprintFSM>());
            }
            // As with objects, the first machine for a state ID wins.
            if (!_blueStateFSMSet[project_name][object_id].ContainsKey(state_id))
            {
                _blueStateFSMSet[project_name][object_id].Add(state_id, fsm);
            }
        }

        /// <summary>
        /// With package "P", object "Door" and state "Open", the lookup tries ["P:Door"]["P:Open"],
        /// then ["P:Door"]["Open"]. Only if "P:Door" is missing does it try ["Door"]["P:Open"] and
        /// then ["Door"]["Open"].
        /// </summary>
        public static BlueprintFSM GetStateFSM(string project_name, string object_id, string state_id, string package_name)
        {
            if (_blueStateFSMSet.ContainsKey(project_name))
            {
                if (package_name != "")
                {
                    string op_id = package_name + ":" + object_id;
                    string os_id = package_name + ":" + state_id;
                    // Once the prefixed object is found, a missing state returns null with no
                    // fallback to the plain object ID.
                    if (_blueStateFSMSet[project_name].ContainsKey(op_id))
                    {
                        if (_blueStateFSMSet[project_name][op_id].ContainsKey(os_id))
                        {
                            return _blueStateFSMSet[project_name][op_id][os_id];
                        }
                        else if (_blueStateFSMSet[project_name][op_id].ContainsKey(state_id))
                        {
                            return _blueStateFSMSet[project_name][op_id][state_id];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else if (_blueStateFSMSet[project_name].ContainsKey(object_id))
                    {
                        if (_blueStateFSMSet[project_name][object_id].ContainsKey(os_id))
                        {
                            return _blueStateFSMSet[project_name][object_id][os_id];
                        }
                        else if (_blueStateFSMSet[project_name][object_id].ContainsKey(state_id))
                        {
                            return _blueStateFSMSet[project_name][object_id][state_id];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                else
                {
                    // An empty package name means a direct lookup by the exact IDs.
                    if (_blueStateFSMSet[project_name].ContainsKey(object_id))
                    {
                        if (_blueStateFSMSet[project_name][object_id].ContainsKey(state_id))
                        {
                            return _blueStateFSMSet[project_name][object_id][state_id];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Helper GameObjects per project. They are destroyed when their project is cleared.
        /// </summary>
        private static Dictionary<string, List<GameObject>> _blueEmptyObjSet;

        /// <summary>
        /// Duplicates are allowed, and the same object may be added more than once.
        /// </summary>
        public static void AddEmptyObj(string project_name, GameObject obj)
        {
            if (!_blueEmptyObjSet.ContainsKey(project_name))
            {
                _blueEmptyObjSet.Add(project_name, new List<GameObject>());
            }
            _blueEmptyObjSet[project_name].Add(obj);
        }


        //参数初始化

        private static void Clear()
        {
            // Global reset. It drops every project's objects and machines and destroys every
            // registered helper GameObject.
            _blueObjectSet.Clear();
            _blueStateFSMSet.Clear();

            List<string> keylist = new List<string>(_blueEmptyObjSet.Keys);
            for (int i = 0; i < keylist.Count; i++)
            {
                for (int j = 0; j < _blueEmptyObjSet[keylist[i]].Count; j++)
                {
                    Object.Destroy(_blueEmptyObjSet[keylist[i]][j]);
                }
            }
            _blueEmptyObjSet.Clear();
        }

        /// <summary>
        /// Project reset. It removes only this project's entries, and an unknown project name is
        /// ignored.
        /// </summary>
        private static void Clear(string project_name)
        {
            if (_blueObjectSet.ContainsKey(project_name))
            {
                _blueObjectSet.Remove(project_name);
            }

            if (_blueStateFSMSet.ContainsKey(project_name))
            {
                _blueStateFSMSet.Remove(project_name);
            }

            if (_blueEmptyObjSet.ContainsKey(project_name))
            {
                for (int j = 0; j < _blueEmptyObjSet[project_name].Count; j++)
                {
                    Object.Destroy(_blueEmptyObjSet[project_name][j]);
                }
                _blueEmptyObjSet.Remove(project_name);
            }
        }
    }
}
