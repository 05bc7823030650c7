/*
 * Action bound to a bool state that unloads and loads logic projects by name when the state is
 * true. ParaParser fills two lists: the first parameter names projects to load, and the optional
 * second names projects to unload. Each comma-separated entry is either a literal name or "*name",
 * which refers to a BlueString variable from BlueVarManager. ProjectManager passes the names to
 * the StateGlobalFunc hooks, and a hook that is unset is skipped. Init runs it at once if the
 * state starts true, and Active runs it each time Action runs while the state is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Expression.impl;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class Blue_Action_BlueprintProject : BlueActionBehaviour
    {
        private bool _switch;
        private List<BlueString> _unloadList = new List<BlueString>();
        private List<BlueString> _loadList = new List<BlueString>();

        public Blue_Action_BlueprintProject()
        {
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Reads the bound state, not the argument; the stored value must be a bool.
            _switch = (bool)StateVar.GetValue();
            if (_switch == true)
            {
                ProjectManager();
            }
        }

        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch == true)
            {
                ProjectManager();
            }
        }

        private void ProjectManager()
        {
            // Unloads run before loads, so a name in both lists is passed to the unload hook and
            // then to the load hook. Example: load "A" with unload "A" unloads A, then loads it
            // again.
            if (_unloadList.Count != 0 && StateGlobalFunc.UnLoadProject != null)
            {
                for (int i = 0; i < _unloadList.Count; ++i)
                {
                    StateGlobalFunc.UnLoadProject(_unloadList[i].Value);
                }
            }
            if (_loadList.Count != 0 && StateGlobalFunc.LoadProject != null)
            {
                for (int i = 0; i < _loadList.Count; ++i)
                {
                    StateGlobalFunc.LoadProject(_loadList[i].Value);
                }
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Example: "A,B" loads A and B; "null" and "C" loads nothing and unloads C.
            if (para_array.Length != 1 && para_array.Length != 2)
            {
                Debug.LogError("BLUEPRINT_PROJECT|2代项目 响应参数个数错误，应该为1个或2个参数！");
                return false;
            }
            // "null" or "none" in any case means this list stays empty.
            if (para_array[0].ToLower() != "null" && para_array[0].ToLower() != "none")
            {
                string[] addProjectArray = para_array[0].Split(new char[] { ',', '，' });

                for (int i = 0; i < addProjectArray.Length; ++i)
                {
                    // Spaces around each entry are trimmed, e.g. "A, B" gives "A" and "B".
                    addProjectArray[i] = addProjectArray[i].Trim();
                    BlueString bstr = new BlueString();
                    // "*Name" looks up the variable Name, with the star removed, instead of using
                    // the text itself.
                    if (addProjectArray[i].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(addProjectArray[i].Substring(1)) == true)
                        {
                            IBlueVar valueVar = BlueVarManager.GetBlueVar(addProjectArray[i].Substring(1));
                            // The type must be exactly BlueString.
                            if (valueVar.GetType() == typeof(BlueString))
                            {
                                bstr = (BlueString)valueVar;
                            }
                            else
                            {
                                // A failure here returns false, but entries already added for
                                // earlier names stay in the list.
                                Debug.LogError("BLUEPRINT_PROJECT|2代项目 响应传入参数格式错误： " + addProjectArray[i] + "，该BlueVar变量不是BlueString类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("BLUEPRINT_PROJECT|2代项目 响应传入参数格式错误： " + addProjectArray[i] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        bstr.Value = addProjectArray[i];
                    }
                    _loadList.Add(bstr);
                }
            }
            // The second parameter is optional, so the unload list stays empty when only one is
            // given.
            if (para_array.Length >= 2 && para_array[1].ToLower() != "null" && para_array[1].ToLower() != "none")
            {
                string[] subtractProjectArray = para_array[1].Split(new char[] { ',', '，' });

                for (int i = 0; i < subtractProjectArray.Length; ++i)
                {
                    subtractProjectArray[i] = subtractProjectArray[i].Trim();
                    BlueString bstr = new BlueString();
                    // Entries are resolved the same way as the load entries: a literal name, or a
                    // "*" reference to a BlueString variable.
                    if (subtractProjectArray[i].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(subtractProjectArray[i].Substring(1)) == true)
                        {
                            IBlueVar valueVar = BlueVarManager.GetBlueVar(subtractProjectArray[i].Substring(1));
                            if (valueVar.GetType() == typeof(BlueString))
                            {
                                bstr = (BlueString)valueVar;
                            }
                            else
                            {
                                Debug.LogError("BLUEPRINT_PROJECT|2代项目 响应传入参数格式错误： " + subtractProjectArray[i] + "，该BlueVar变量不是BlueString类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("BLUEPRINT_PROJECT|2代项目 响应传入参数格式错误： " + subtractProjectArray[i] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        bstr.Value = subtractProjectArray[i];
                    }
                    _unloadList.Add(bstr);
                }
            }
            return true;
        }
    }
}
