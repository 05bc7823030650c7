/*
 * Searches a parent object and everything below it for an exact name, and writes the match into a
 * shared object variable. ParaParser resolves the parent, the name to find and the output. Init
 * and Active clear the output and run the recursive search whenever the bool state is true. A
 * parent given by literal name is looked up once at parse time, while a shared parent variable is
 * read on every search.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 找子物体，输入父本体和子物体名字，找到父物体中的详细名字的子物体
    /// </summary>
    public class Blue_Action_Find_Child : BlueActionBehaviour
    {
        bool _switch;
        /// <summary>
        /// Start of the search. It is checked for null only at parse time.
        /// </summary>
        private BlueGameObject _parentObj = new BlueGameObject();
        /// <summary>
        /// Exact name to match; when it is a shared string, its current value is used on each
        /// search.
        /// </summary>
        private BlueString _childStr = new BlueString();
        /// <summary>
        /// Output. It must be a shared variable, because only the "*" form is accepted for it.
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();
        public Blue_Action_Find_Child()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应参数个数传入错误，应为3个");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _parentObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _parentObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Both paths must produce an object; a shared parent variable that holds null also
            // fails here.
            if (_parentObj.Value == null)
            {
                UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应中，传入参数" + para_array[0] + "，场景中没有该物体，请检查！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _childStr = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _childStr.Value = para_array[1];
            }
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Literal output names are rejected, so a result can only reach a shared variable.
                UnityEngine.Debug.LogError("FIND_CHILD|查找子物体 响应中，传入参数" + para_array[2] + "不是\"*\"开头的BlueGameObject！");
                return false;
            }
            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                // Clearing the output first means a search with no match leaves null, not the
                // result of an earlier search.
                _blueObj.Value = null;
                ChildRecursion(_parentObj.Value, _childStr.Value);
            }
        }
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                _blueObj.Value = null;
                ChildRecursion(_parentObj.Value, _childStr.Value);
            }
        }
        /// <summary>
        /// Depth-first walk that tests each node before its children, so a parent whose own name
        /// matches is itself the result. A match stops descent into that node but not the loop over
        /// its siblings, so later matches overwrite earlier ones. For example, if children B and C
        /// are both named "X", B is stored and then replaced by C.
        /// </summary>
        private void ChildRecursion(UnityEngine.GameObject parent, string child_name)
        {
            // Stops at a null node, such as a shared parent emptied after parsing; the output then
            // stays null.
            if (parent == null)
            {
                return;
            }
            // String == is an exact, case-sensitive comparison, so "Arm" does not match "arm".
            if (parent.name == child_name)
            {
                _blueObj.Value = parent;
                return;
            }
            if (parent.transform.childCount > 0)
            {
                foreach (UnityEngine.Transform t in parent.transform)
                {
                    ChildRecursion(t.gameObject, child_name);
                }
            }
        }


    }
}
