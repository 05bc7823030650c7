/*
 * Adds a component, chosen by type name, to a scene object whenever a bool state switches on.
 * ParaParser resolves the target object and the type name once, either from literals or from
 * "*"-prefixed BlueVars. Init and Active then read the bool and, when it is true, resolve the type
 * and add the component. Each true call adds one more component of that type, because nothing
 * checks whether the object already has one.
 */
#pragma warning disable 0168
using System;
using DG.Tweening;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Data;
using UnityEngine;
using Newtonsoft.Json;
namespace Blueprint.@extension.Action
{
    /// <summary>
    /// 动态添加场景物体组件响应
    /// </summary>
    public class Blue_Action_Add_Component : BlueActionBehaviour
    {
        /// <summary>
        /// Last bool read from the state variable; it keeps its old value when the expected type is
        /// not bool.
        /// </summary>
        private bool _switch=false;
        private BlueGameObject _blueObj=new BlueGameObject();
        private BlueString _componentStr=new BlueString();
        

        public Blue_Action_Add_Component()
        {
           
        }

        /// <summary>
        /// 除了Action类型，参数，新值参数
        /// </summary>
        /// <param name="para_array"></param>
        public override bool ParaParser(string[] para_array)
        {
            // Expected parameters are the target object and the component type name.
            if(para_array.Length!=2)
            {
                Debug.LogError("ADD_COMPONENT|添加组件 响应参数个数传入错误，应为2个");
                return false;
            }
            //对象参数解析
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable of another type makes the cast throw; the catch turns that
                        // into a logged error and a failed parse.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("ADD_COMPONENT|添加组件 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;   
                    }
                }
                else
                {
                    Debug.LogError("ADD_COMPONENT|添加组件 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is looked up in the scene now, at parse time, not when the
                // component is added.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // One check for both paths: a starred BlueGameObject whose object is still null also
            // fails here.
            if (_blueObj.Value == null)
            {
                Debug.LogError("ADD_COMPONENT|添加组件 响应中，"+para_array[0]+"，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }
            //组件参数解析
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _componentStr = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("ADD_COMPONENT|添加组件 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是string类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("ADD_COMPONENT|添加组件 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                 _componentStr.SetValue(para_array[1]);
            }
            return true;
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == (typeof(bool)))
            {
                _switch = (bool)(StateVar.GetValue());
            }
            if (_switch)
            {
                // Type.GetType with a plain name searches only the calling assembly and mscorlib,
                // so a type from another assembly needs an assembly-qualified name; a null result
                // ends the call with an error.
                Type t=Type.GetType(_componentStr.Value);
                if(t==null)
                {
                    Debug.LogError("ADD_COMPONENT|添加组件 响应失败！请检查"+_componentStr.Value+"组件是否存在");
                    return;
                }
                // A null result from AddComponent is only logged; nothing is thrown or retried.
                if(_blueObj.Value.AddComponent(t)==null)
                {
                    Debug.LogError("ADD_COMPONENT|添加组件 响应失败！请检查" + _componentStr.Value + "组件是否存在");
                }
            }
        }

        /// <summary>
        /// Same steps as Init; every call that reads true adds another component.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == (typeof(bool)))
            {
                _switch = (bool)(StateVar.GetValue());
            }
            if (_switch)
            {
                Type t = Type.GetType(_componentStr.Value);
                if (t == null)
                {
                    Debug.LogError("ADD_COMPONENT|添加组件 响应失败！请检查" + _componentStr.Value + "组件是否存在");
                    return;
                }
                if (_blueObj.Value.AddComponent(t) == null)
                {
                    Debug.LogError("ADD_COMPONENT|添加组件 响应失败！请检查" + _componentStr.Value + "组件是否存在");
                }
            }
        }
    }

}
