/*
 * Makes a UI element draggable within its parent, switched by a boolean state. ParaParser finds
 * the target RectTransform either from a BlueVar or from a scene lookup, and it requires the
 * target to have a parent. It then attaches a UGUIDragHelper to the target and gives it the
 * target, the parent and a limit flag. After that, Init and Active only set the helper's enabled
 * flag from the state value, and OnDestroy removes the helper when this behaviour goes away.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Blueprint.extension.Action
{
    public class Blue_Action_UGUI_Drag:BlueActionBehaviour
    {
        /// <summary>
        /// Last state value read; copied into the helper's enabled flag whenever a helper exists.
        /// </summary>
        public bool _switch;
        private RectTransform _trans;
        private RectTransform _parentTrans;

        /// <summary>
        /// Created by ParaParser, so it is null until parsing succeeds; Init and Active skip it
        /// while it is null.
        /// </summary>
        private UGUIDragHelper _instance;
        /// <summary>
        /// Replaced by the caller's BlueBool when the second argument is "*name", so the helper
        /// then holds that shared object instead of this default instance.
        /// </summary>
        private BlueBool _isLimited = new BlueBool();

        public Blue_Action_UGUI_Drag()
        {
            // Only a Boolean state is accepted; Init and Active ignore any other expected type.
            AddType(typeof(Boolean));
        }

        public override void Init(StateVariable state_variable)
        {
            // Same toggle as Active, so the helper's enabled state matches the state at start-up;
            // before a successful parse there is no helper and only _switch changes.
            if (StateVar.ExpType == typeof(Boolean))
            {
                _switch = (Boolean)StateVar.GetValue();
                if (_instance != null)
                {
                    _instance.enabled = _switch;
                }
            }
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(Boolean))
            {
                _switch = (Boolean)StateVar.GetValue();
                if (_instance != null)
                {
                    _instance.enabled = _switch;
                }
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Arguments are the target, then an optional limit flag.
            if (para_array.Length != 1 && para_array.Length != 2)
            {
                Debug.LogError("UGUI_DRAG|UGUI拖动 响应参数个数错误，应该为1个或者2个参数！");
                return false;
            }

            // A leading * names a BlueVar, and the rest of the string is its name; for example
            // "*panel" looks up "panel".
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueObj.GetType() == typeof(BlueGameObject))
                    {
                        if (!((BlueGameObject)blueObj).Value)
                        {
                            Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[0] + "，该UGUI物体在场景中不存在，请检查！");
                            return false;
                        }
                        _trans = (RectTransform)((BlueGameObject)blueObj).Value.GetComponent<RectTransform>();
                        if (!_trans)
                        {
                            Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[0] + "，该UGUI物体在场景中不存在，请检查！");
                            return false;
                        }
                    }
                    else if (blueObj.GetType() == typeof(BlueTransform))
                    {
                        // The Transform is tested before GetComponent is called on it.
                        if (!((BlueTransform)blueObj).Value)
                        {
                            Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[0] + "，该UGUI物体在场景中不存在，请检查！");
                            return false;
                        }
                        _trans = (RectTransform)((BlueTransform)blueObj).Value.GetComponent<RectTransform>();
                    }
                    else
                    {
                        Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型或者Transform类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject trans = UGUITools.Find(para_array[0]);
                if (trans)
                {
                    _trans = trans.GetComponent<RectTransform>();
                }
                else
                {
                    Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[0] + "，该UGUI物体在场景中不存在，请检查");
                    return false;
                }
                // The object was found, but it may have no RectTransform.
                if (!_trans)
                {
                    Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[0] + "，该UGUI物体在场景中不存在，请检查！");
                    return false;
                }
            }
            
            // The helper needs a parent rectangle to drag within, so an object with no parent is
            // rejected.
            if (_trans.parent != null)
            {
                _parentTrans = _trans.parent as RectTransform;
            }
            else
            {
                Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[0] + "，该UGUI物体没有父物体，不能使用UGUI拖动响应！");
                return false;
            }

            if (para_array.Length > 1)
            {
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar blueLimit = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (blueLimit.GetType() == typeof(BlueBool))
                        {
                            _isLimited = (BlueBool)blueLimit;
                        }
                        else
                        {
                            Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Bool类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // bool.Parse ignores case and surrounding whitespace, so "True" and "
                        // false " are accepted; any other text throws and is reported.
                        _isLimited.Value = bool.Parse(para_array[1]);
                    }
                    catch
                    {
                        Debug.LogError("UGUI_DRAG|UGUI拖动 响应传入参数格式错误： " + para_array[1] + "，应填true或者false，当前传入参数格式不正确！");
                        return false;
                    }
                }
            }
            else
            {
                // With no second argument, the drag is limited by default.
                _isLimited.Value = true;
            }
            // The helper is attached only after the limit argument is accepted.
            _instance = _trans.gameObject.AddComponent<UGUIDragHelper>();
            _instance.Trans = _trans;
            _instance.ParentTrans = _parentTrans;
            _instance.IsLimited = _isLimited;
            return true;
        }

        /// <summary>
        /// Removes the helper added by ParaParser, so the target stops being draggable once this
        /// behaviour is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (_instance != null)
            {
                Destroy(_instance);
            }
        }
    }
}
