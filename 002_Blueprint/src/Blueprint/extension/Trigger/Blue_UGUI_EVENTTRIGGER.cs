/*
 * Blue_UGUI_EVENTTRIGGER binds one UI event on one object to SendEvent. ParaParser resolves a
 * dotted hierarchy path with Find, maps the event name to the matching delegate on the object's
 * EventTriggerListener and adds SendEvent to it. From then on the listener calls SendEvent
 * whenever that event occurs. GetWholeName builds the same kind of dotted path in the other
 * direction, from an object up to its Canvas.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Blueprint.extension.Trigger
{
    public class Blue_UGUI_EVENTTRIGGER : BlueViewBehaviour
    {

        public Blue_UGUI_EVENTTRIGGER()
        {
            base.Record();
        }
        public override bool ParaParser(string[] para_array)
        {
            // Expects exactly two parameters: the dotted path of the target object and the event
            // name.
            if (para_array.Length != 2)
            {
                Debug.LogError("UGUI_EVENTTRIGGER|UGUI事件 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }

            GameObject obj = Find(para_array[0]);
            if (obj == null)
            {
                Debug.LogError("UGUI_EVENTTRIGGER|UGUI事件  响应传入参数格式错误： " + para_array[0] + "该物体在场景中不存在！");
                return false;
            }
            // Each event is accepted either as its Chinese label, compared exactly, or as its
            // English name in any case, such as "Click" or "click". Every successful call adds one
            // more SendEvent to the chosen delegate.
            if (para_array[1] == "按下"|| para_array[1].ToLower()=="down")
            {
                EventTriggerListener.Get(obj).onDown += SendEvent;
            }
            else if (para_array[1] == "抬起" || para_array[1].ToLower() == "up")
            {
                EventTriggerListener.Get(obj).onUp += SendEvent;
            }
            else if (para_array[1] == "点击" || para_array[1].ToLower() == "click")
            {
                EventTriggerListener.Get(obj).onClick += SendEvent;
            }
            else if (para_array[1] == "鼠标进入" || para_array[1].ToLower() == "enter")
            {
                EventTriggerListener.Get(obj).onEnter += SendEvent;
            }
            else if (para_array[1] == "鼠标退出" || para_array[1].ToLower() == "exit")
            {
                EventTriggerListener.Get(obj).onExit += SendEvent;
            }
            else if (para_array[1] == "拖拽时初始化" || para_array[1].ToLower() == "initializepotentialdrag")
            {
                EventTriggerListener.Get(obj).onInitializePotentialDrag += SendEvent;
            }
            else if (para_array[1] == "开始拖拽" || para_array[1].ToLower() == "begindrag")
            {
                EventTriggerListener.Get(obj).onBeginDrag += SendEvent;
            }
            else if (para_array[1] == "拖拽中" || para_array[1].ToLower() == "drag")
            {
                EventTriggerListener.Get(obj).onDrag += SendEvent;
            }
            else if (para_array[1] == "拖拽结束" || para_array[1].ToLower() == "enddrag")
            {
                EventTriggerListener.Get(obj).onEndDrag += SendEvent;
            }
            else if (para_array[1] == "被拖拽结束" || para_array[1].ToLower() == "drop")
            {
                EventTriggerListener.Get(obj).onDrop += SendEvent;
            }
            else if (para_array[1] == "滚轮滚动" || para_array[1].ToLower() == "scroll")
            {
                EventTriggerListener.Get(obj).onScroll += SendEvent;
            }
            else if (para_array[1] == "选中每帧调用" || para_array[1].ToLower() == "updateselect")
            {
                EventTriggerListener.Get(obj).onUpdateSelect += SendEvent;
            }
            else if (para_array[1] == "选中" || para_array[1].ToLower() == "select")
            {
                EventTriggerListener.Get(obj).onSelect += SendEvent;
            }
            else if (para_array[1] == "取消选中" || para_array[1].ToLower() == "deselect")
            {
                EventTriggerListener.Get(obj).onDeselect += SendEvent;
            }
            else if (para_array[1] == "移动" || para_array[1].ToLower() == "move")
            {
                EventTriggerListener.Get(obj).onMove += SendEvent;
            }
            else if (para_array[1] == "提交按钮" || para_array[1].ToLower() == "submit")
            {
                EventTriggerListener.Get(obj).onSubmit += SendEvent;
            }
            else if (para_array[1] == "取消按钮" || para_array[1].ToLower() == "cancel")
            {
                EventTriggerListener.Get(obj).onCancel += SendEvent;
            }
            else
            {
                Debug.LogError("UGUI_EVENTTRIGGER|UGUI事件  响应传入参数格式错误：" + para_array[1] + ",UGUI事件中不包含该类型！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks up from child, prefixing each parent's name, until it reaches an object with a
        /// Canvas, so the returned path starts at that Canvas. Example: GetWholeName(Button,
        /// "Button"), with Button under Panel under Canvas, gives "Panel.Button" and then
        /// "Canvas.Panel.Button". If child itself has a Canvas, childName is returned unchanged.
        /// </summary>
        private string GetWholeName(Transform child, string childName)
        {
            if (child.GetComponent<Canvas>())
            {
                return childName;
            }
            else
            {
                Transform parent = child.parent;
                return GetWholeName(parent, parent.name + "." + childName);
            }
        }

        /// <summary>
        /// Resolves a dotted path. The first segment is found with GameObjectTools.FindGameObject,
        /// and each following segment with Transform.Find among the current object's direct
        /// children. Example: "Canvas.Panel.Button" finds Canvas, then its child Panel, then
        /// Panel's child Button; if any step is missing, null is returned. Object names that
        /// contain '.' cannot be reached this way.
        /// </summary>
        private GameObject Find(string whole_name)
        {

            string[] name_array = whole_name.Split(new char[] { '.' });
            GameObject topObj = GameObjectTools.FindGameObject(name_array[0]);
            if (topObj == null)
            {
                return null;
            } 
            Transform child = topObj.transform;
            for (int j = 1; j < name_array.Length; j++)
            {
                child = child.Find(name_array[j]);
                if (child == null)
                {
                    return null;
                }
            }

            return child.gameObject;

        }


    }
}
