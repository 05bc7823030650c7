/*
 * Keeps static, per-project registries of trigger definitions and of live trigger components,
 * keyed first by project name. Definition code fills the type, parameter and record tables through
 * the Add methods and reads them back through the Is and Get queries. Trigger components are
 * registered per object and found again with optional package-prefixed keys. Sleep sets the
 * enabled flag on every registered component at once. The two Clear overloads, hooked into
 * BlueprintReset before the class is first used, drop table entries and destroy components, either
 * for all projects or for one.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl
{
    public class TriggerTableManager
    {
        /// <summary>
        /// Project name to trigger ID to trigger type; filled by AddTriggerIndex and read by
        /// IsCreated and GetTriggerType.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Type>> _triggerTypeSet = new Dictionary<string, Dictionary<string, Type>>();

        /// <summary>
        /// Project name to trigger ID to parameter list, read by position in GetTriggerPara.
        /// </summary>
        private static Dictionary<string, Dictionary<string, List<string>>> _triggerPara = new Dictionary<string, Dictionary<string, List<string>>>();

        /// <summary>
        /// Project name to a set of trigger IDs; the stored bool is always true, so only the
        /// presence of a key matters.
        /// </summary>
        private static Dictionary<string, Dictionary<string, bool>> _recordTrigger = new Dictionary<string, Dictionary<string, bool>>();

        /// <summary>
        /// Project name to object ID to trigger ID to live component; Clear destroys only the
        /// entries of this table.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, BlueViewBehaviour>>> _triggerDic = new Dictionary<string, Dictionary<string, Dictionary<string, BlueViewBehaviour>>>();

        static TriggerTableManager()
        {
            // The parameterless Clear and the string Clear are told apart by the delegate type
            // each registration expects.
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        public static bool IsCreated(string project_name, string trigger_id)
        {
            if (_triggerTypeSet.ContainsKey(project_name) && _triggerTypeSet[project_name].ContainsKey(trigger_id))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A trigger ID already present in the same project makes Dictionary.Add throw
        /// ArgumentException. Custom triggers are handed to BlueCustomTriggerManager first, so that
        /// hand-off has already happened even when the Add then throws.
        /// </summary>
        public static void AddTriggerIndex(string project_name, string trigger_id, Type trigger_type)
        {
            if (trigger_type == typeof(Blue_Trigger_Custom))
            {
                BlueCustomTriggerManager.AddCustomTrigger(project_name, trigger_id, trigger_type);
            }

            if (!_triggerTypeSet.ContainsKey(project_name))
            {
                _triggerTypeSet.Add(project_name, new Dictionary<string, Type>());
            }

            _triggerTypeSet[project_name].Add(trigger_id, trigger_type);
        }

        /// <summary>
        /// The same duplicate rule applies here. The caller's list is stored by reference, so later
        /// changes to it show up in GetTriggerPara.
        /// </summary>
        public static void AddTriggerPara(string project_name, string trigger_id, List<string> trigger_para)
        {
            if (!_triggerPara.ContainsKey(project_name))
            {
                _triggerPara.Add(project_name, new Dictionary<string, List<string>>());
            }

            _triggerPara[project_name].Add(trigger_id, trigger_para);
        }

        public static Type GetTriggerType(string project_name, string trigger_id)
        {
            if (_triggerTypeSet.ContainsKey(project_name) && _triggerTypeSet[project_name].ContainsKey(trigger_id))
            {
                return _triggerTypeSet[project_name][trigger_id];
            }

            return null;
        }

        /// <summary>
        /// Returns an empty string when the project or trigger is unknown, but an index outside the
        /// stored list throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetTriggerPara(string project_name, string trigger_id, int index)
        {
            if (_triggerPara.ContainsKey(project_name) && _triggerPara[project_name].ContainsKey(trigger_id))
            {
                return _triggerPara[project_name][trigger_id][index];
            }

            return "";
        }

        /// <summary>
        /// Idempotent: repeated calls leave one entry and never throw.
        /// </summary>
        public static void AddRecordTrigger(string project_name, string trigger_id)
        {
            if (!_recordTrigger.ContainsKey(project_name))
            {
                _recordTrigger.Add(project_name, new Dictionary<string, bool>());
            }

            if (!_recordTrigger[project_name].ContainsKey(trigger_id))
            {
                _recordTrigger[project_name].Add(trigger_id, true);
            }
        }

        public static bool IsRecordTrigger(string project_name, string trigger_id)
        {
            if (_recordTrigger.ContainsKey(project_name) && _recordTrigger[project_name].ContainsKey(trigger_id))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when all three levels (project, object, trigger) exist.
        /// </summary>
        public static bool IsCreatedTriggerInstance(string project_name, string object_id, string trigger_id)
        {
            if (_triggerDic.ContainsKey(project_name) && _triggerDic[project_name].ContainsKey(object_id))
            {
                if (_triggerDic[project_name][object_id].ContainsKey(trigger_id))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// The first registration for a key wins; a later instance for the same key is ignored and
        /// is never reached by Sleep or Clear.
        /// </summary>
        public static void AddObjectTriggerInstance(string project_name, string object_id, string trigger_id, BlueViewBehaviour instance)
        {
            if (!_triggerDic.ContainsKey(project_name))
            {
                _triggerDic.Add(project_name, new Dictionary<string, Dictionary<string, BlueViewBehaviour>>());
            }

            if (!_triggerDic[project_name].ContainsKey(object_id))
            {
                _triggerDic[project_name].Add(object_id, new Dictionary<string, BlueViewBehaviour>());
            }

            if (!_triggerDic[project_name][object_id].ContainsKey(trigger_id))
            {
                _triggerDic[project_name][object_id].Add(trigger_id, instance);
            }
        }

        /// <summary>
        /// With a package, keys are tried in this order. For package "P", object "btn" and trigger
        /// "t1": "P:btn"/"P:t1", then "P:btn"/"t1", then "btn"/"P:t1", then "btn"/"t1". With an
        /// empty package only "btn"/"t1" is tried.
        /// </summary>
        public static BlueViewBehaviour GetTriggerInstance(string project_name, string object_id, string trigger_id, string package_name)
        {
            if (!_triggerDic.ContainsKey(project_name))
            {
                return null;
            }

            if (package_name != "")
            {
                string temp_object_id = package_name + ":" + object_id;

                string temp_trigger_id = package_name + ":" + trigger_id;

                if (_triggerDic[project_name].ContainsKey(temp_object_id))
                {
                    if (_triggerDic[project_name][temp_object_id].ContainsKey(temp_trigger_id))
                    {
                        return _triggerDic[project_name][package_name + ":" + object_id][temp_trigger_id];
                    }
                    else if (_triggerDic[project_name][temp_object_id].ContainsKey(trigger_id))
                    {
                        return _triggerDic[project_name][temp_object_id][trigger_id];
                    }
                    
                    // Once the prefixed object key exists, a missing trigger returns null without
                    // falling back to the plain object ID.
                    return null;
                }
                else if (_triggerDic[project_name].ContainsKey(object_id))
                {
                    if (_triggerDic[project_name][object_id].ContainsKey(temp_trigger_id))
                    {
                        return _triggerDic[project_name][object_id][temp_trigger_id];
                    }
                    else if (_triggerDic[project_name][object_id].ContainsKey(trigger_id))
                    {
                        return _triggerDic[project_name][object_id][trigger_id];
                    }

                    return null;
                }

                return null;

            }
            else
            {
                if (_triggerDic[project_name].ContainsKey(object_id))
                {
                    if (_triggerDic[project_name][object_id].ContainsKey(trigger_id))
                    {
                        return _triggerDic[project_name][object_id][trigger_id];
                    }
                    
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Key lists are copied into new lists so each loop walks a snapshot of the nested
        /// dictionaries. Every registered instance, across all projects, gets enabled set to the
        /// argument.
        /// </summary>
        public static void Sleep(bool sleeping)
        {
            List<string> project_name_keys = new List<string>(_triggerDic.Keys);
            for (int a = 0; a < project_name_keys.Count; a++)
            {
                List<string> object_id_keys = new List<string>(_triggerDic[project_name_keys[a]].Keys);
                for (int b = 0; b < object_id_keys.Count; b++)
                {
                    List<string> trigger_id_keys = new List<string>(_triggerDic[project_name_keys[a]][object_id_keys[b]].Keys);
                    for (int c = 0; c < trigger_id_keys.Count; c++)
                    {
                        _triggerDic[project_name_keys[a]][object_id_keys[b]][trigger_id_keys[c]].enabled = sleeping;
                    }
                }
            }
        }

        /// <summary>
        /// Components are destroyed before the outer table is cleared; Unity carries out
        /// GameObject.Destroy at the end of the frame, not at once.
        /// </summary>
        private static void Clear()
        {
            _triggerTypeSet.Clear();

            _triggerPara.Clear();

            _recordTrigger.Clear();

            List<string> project_name_keys = new List<string>(_triggerDic.Keys);
            for (int a = 0; a < project_name_keys.Count; a++)
            {
                List<string> object_id_keys = new List<string>(_triggerDic[project_name_keys[a]].Keys);
                for (int b = 0; b < object_id_keys.Count; b++)
                {
                    List<string> trigger_id_keys = new List<string>(_triggerDic[project_name_keys[a]][object_id_keys[b]].Keys);
                    for (int c = 0; c < trigger_id_keys.Count; c++)
                    {
                        GameObject.Destroy(_triggerDic[project_name_keys[a]][object_id_keys[b]][trigger_id_keys[c]]);
                    }
                }
            }

            _triggerDic.Clear();
        }

        /// <summary>
        /// Touches only the named project and leaves other projects alone; an unknown project name
        /// does nothing.
        /// </summary>
        private static void Clear(string project_name)
        {
            if (_triggerTypeSet.ContainsKey(project_name))
            {
                _triggerTypeSet.Remove(project_name);
            }

            if (_triggerPara.ContainsKey(project_name))
            {
                _triggerPara.Remove(project_name);
            }

            if (_recordTrigger.ContainsKey(project_name))
            {
                _recordTrigger.Remove(project_name);
            }

            if (_triggerDic.ContainsKey(project_name))
            {
                List<string> object_id_keys = new List<string>(_triggerDic[project_name].Keys);
                for (int b = 0; b < object_id_keys.Count; b++)
                {
                    List<string> trigger_id_keys = new List<string>(_triggerDic[project_name][object_id_keys[b]].Keys);
                    for (int c = 0; c < trigger_id_keys.Count; c++)
                    {
                        GameObject.Destroy(_triggerDic[project_name][object_id_keys[b]][trigger_id_keys[c]]);
                    }
                }

                _triggerDic.Remove(project_name);
            }
        }
    }
}
