/*
 * Moves one or more objects under a parent while the bool state is on. While it is off, it puts
 * them back under the parents they had when the parameters were parsed. ParaParser builds
 * _childList and _formerList side by side, index for index, and finds the parent, which may be
 * absent to mean the scene root. Init reads the flag and applies once; Active only refreshes it,
 * and each OnUpdate call applies again whichever side the flag selects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine.UI;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Set_Parent : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Children to move; each entry's Value is read at update time.
        /// </summary>
        private List<BlueGameObject> _childList = new List<BlueGameObject>();
        /// <summary>
        /// The parent each child had during ParaParser, at the same index as in _childList; a null
        /// entry means the child was at the root.
        /// </summary>
        private List<Transform> _formerList = new List<Transform>();
        /// <summary>
        /// A null Value makes the children root objects.
        /// </summary>
        private BlueGameObject _parentObj = new BlueGameObject();

        public Blue_Action_Set_Parent() {
            base.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable) {
            _switch = (bool)StateVar.GetValue();
            OnUpdate();
        }


        public override void Active() {

            _switch = (bool)StateVar.GetValue();
        }

        /// <summary>
        /// Runs on every call, so while the flag stays on, a child that other code moved elsewhere
        /// is put back under _parentObj. Assigning Transform.parent keeps each child's world
        /// position.
        /// </summary>
        public override void OnUpdate() {
            if (_switch)
            {
                for(int i=0;i<_childList.Count;i++)
                {
                    _childList[i].Value.transform.parent = _parentObj.Value != null ? _parentObj.Value.transform : null;
                }
            }
            else
            {
                // Restores parents from _formerList by index, which is why both lists must keep
                // the same length and order.
                for(int i =0;i<_childList.Count;i++)
                {
                    _childList[i].Value.transform.parent = _formerList[i];
                }
            }
        }

        /// <summary>
        /// Expects a child list and a parent, e.g. "A,*b" and "null".
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length!=2) 
            {
                Debug.LogError("SET_PARENT|设置父物体 响应需要2个传入参数，当前参数个数为"+para_array.Length+"个，请检查！");
                return false;
            }
            // Cleared by any child entry that fails; the loop keeps going so every bad entry is
            // logged before the method returns false.
            bool is_same_type = true;
            string[] temp_array = para_array[0].Split(new char[2] { ',', '，'});
            for(int i =0;i<temp_array.Length;i++)
            {
                BlueGameObject temp_obj = new BlueGameObject();
                if (temp_array[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(temp_array[i].Substring(1)))
                    {
                        try
                        {
                            temp_obj = (BlueGameObject)BlueVarManager.GetBlueVar(temp_array[i].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("SET_PARENT|设置父物体 响应传入参数格式错误： " + temp_array[i] + "，该BlueVar变量不是BlueGameObject类型！");
                            is_same_type = false;
                            continue;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_PARENT|设置父物体 响应传入参数格式错误： " + temp_array[i] + "，系统中没有该BlueVar变量！");
                        is_same_type = false;
                        continue;
                    }
                }
                else
                {
                    temp_obj.Value = GameObjectTools.FindGameObject(temp_array[i]);
                }
                if (temp_obj.Value == null)
                {
                    Debug.LogError("SET_PARENT|设置父物体 响应中，物体" + temp_array[i] + "在场景中不存在！");
                    is_same_type = false;
                }
                else
                {
                    // Adding both entries at the same time keeps the two lists aligned.
                    _childList.Add(temp_obj);
                    _formerList.Add(temp_obj.Value.transform.parent);
                }
            }
            if (!is_same_type)
            {
                Debug.LogError("SET_PARENT|设置父物体 响应传入参数格式错误： "+ para_array[0]+"，场景中有物体不存在，或者变量填写错误，请检查！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // A BlueString variable is looked up by name only once, here, so later changes
                    // to the string have no effect; a BlueGameObject variable is shared and read
                    // at each update.
                    if (var.GetType() == typeof(BlueString))
                    {
                        _parentObj.Value = GameObjectTools.FindGameObject(((BlueString)var).Value);
                        if (_parentObj.Value == null)
                        {
                            // Only a warning: parsing still succeeds, and the null parent makes
                            // the children root objects.
                            Debug.LogWarning("SET_PARENT|设置父物体 响应，传入参数格式警告： " + para_array[1] + "，当前传入为BlueString变量，其值为： " + ((BlueString)var).Value + "，该物体在场景中无法找到！");
                        }
                    }
                    else if (var.GetType() == typeof(BlueGameObject))
                    {
                        _parentObj = (BlueGameObject)var;
                    }
                    else
                    {
                        Debug.LogError("SET_PARENT|设置父物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString和BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_PARENT|设置父物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The literal "null", in any letter case, asks for the scene root.
                if (para_array[1].ToLower() == "null")
                {
                    _parentObj.Value = null;
                }
                else
                {
                    _parentObj.Value = GameObjectTools.FindGameObject(para_array[1]);
                    if (_parentObj.Value == null)
                    {
                        Debug.LogWarning("SET_PARENT|设置父物体 响应，传入参数格式警告： " + para_array[1] + "，当前传入为String变量，其值为： " + para_array[1] + "，该物体在场景中无法找到！");
                    }
                }
            }
            return true;
        }
    }
}
