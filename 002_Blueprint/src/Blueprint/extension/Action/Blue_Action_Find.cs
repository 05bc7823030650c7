/*
 * Looks up a scene object by tag or by name and stores the result in a shared object variable.
 * ParaParser fixes the search text, the tag-or-name choice and the output variable. Init and
 * Active then repeat the lookup whenever the bool state is true, so the output reflects the scene
 * at the moment of activation.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 查找物体，传入物体名字、是否为标签名，执行后返回对应物体
    /// </summary>
    public class Blue_Action_Find : BlueActionBehaviour
    {
        /// <summary>
        /// Last bool read from StateVar; it stays false until a bool-typed state turns it on.
        /// </summary>
        bool _switch;
        /// <summary>
        /// Search text. When given with "*", it is the shared string itself, so changing that
        /// variable changes later searches.
        /// </summary>
        private BlueString _objName = new BlueString();
        /// <summary>
        /// Set only from literal text; this choice cannot come from a shared variable.
        /// </summary>
        private bool _isTag;
        /// <summary>
        /// Output. It has to be a shared variable, because the third setting is accepted only in
        /// "*" form.
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();
        public Blue_Action_Find()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                UnityEngine.Debug.LogError("FIND|查找物体 响应参数个数传入错误，应为3个");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _objName = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("FIND|查找物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FIND|查找物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _objName.Value = para_array[0];
            }
            try
            {
                // For example, "True" selects a tag search and "false" a name search; any other
                // text fails parsing.
                _isTag = bool.Parse(para_array[1]);
            }
            catch
            {
                UnityEngine.Debug.LogError("FIND|查找物体 响应传入参数格式错误： " + para_array[1] + "，应为bool类型！");
                return false;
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
                        UnityEngine.Debug.LogError("FIND|查找物体 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FIND|查找物体 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal output name is rejected, so the result always lands in a shared
                // variable.
                UnityEngine.Debug.LogError("FIND|查找物体 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                return false;
            }
            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            // Init and Active run the same lookup, so each activation refreshes the output.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                if (_isTag)
                {
                    // FindGameObjectWithTag returns one active object with that tag, or null when
                    // none has it. Unity throws if the tag is not defined in the project.
                    _blueObj.Value = GameObject.FindGameObjectWithTag(_objName.Value);
                }
                else
                {
                    // A failed name search writes null, so the previous result is overwritten
                    // rather than kept.
                    _blueObj.Value = GameObjectTools.FindGameObject(_objName.Value);
                }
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
                if (_isTag)
                {
                    _blueObj.Value = GameObject.FindGameObjectWithTag(_objName.Value);
                }
                else
                {
                    _blueObj.Value = GameObjectTools.FindGameObject(_objName.Value);
                }
            }
        }
    }
}
