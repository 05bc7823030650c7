// UGUI nodes (set text, size, the DOTween animation advancing on the engine's frames) and the UGUI
// event trigger, through a project loaded as Main loads it.
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    public class NodesUITests
    {
        [Fact]
        public void UguiActions_SetTextSizeAndAnimateOverFrames()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                // AllOn binds its one object "Obj" to the scene object named "Host", so Host must
                // exist before Load looks it up, even though no action here targets it.
                new GameObject("Host");
                Text label = new GameObject("Label", typeof(RectTransform)).AddComponent<Text>();
                RectTransform box = new GameObject("Box", typeof(RectTransform)).GetComponent<RectTransform>();
                RectTransform panel = new GameObject("Panel", typeof(RectTransform)).GetComponent<RectTransform>();
                // No formula rows are needed. Every action is switched on at load, so the asserts
                // on the text and size below pass before any frame has run.
                NodesValueTests.AllOn(new string[0][],
                    R("Text", "UGUI_SET_TEXT", "Label,你好"),
                    R("Size", "UGUI_SET_SIZEDELTA", "Box,vector2,(40,20)"),
                    R("Slide", "UGUI_ANIMATION", "Panel,平移,(100,0,0),1,1,重复")).Load(data);
                Assert.Empty(Engine.Errors());
                Assert.Equal("你好", label.text);
                Assert.Equal(new Vector2(40, 20), box.sizeDelta);
                // The slide only advances as frames run, so right after Load the panel has not
                // moved yet.
                Engine.Frames(5);
                float early = panel.anchoredPosition3D.x;
                Assert.InRange(early, 1f, 99f);            // on its way (linear, 1 s)
                // Two hundred more frames run well past the animation's end, so x settles at the
                // full offset of 100 to two decimal places.
                Engine.Frames(200);
                Assert.Equal(100f, panel.anchoredPosition3D.x, 2);
            }
        }

        [Fact]
        public void UguiEventTrigger_ClickFiresTheStateChange()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                // Button is parented under Canvas because the trigger finds it by the path
                // "Canvas.Button".
                GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
                canvas.AddComponent<Canvas>();
                GameObject button = new GameObject("Button", typeof(RectTransform));
                button.transform.SetParent(canvas.transform);
                Text label = new GameObject("Label", typeof(RectTransform)).AddComponent<Text>();
                new NodesProject
                {
                    // The "#触发" row ties Click to Obj.S. The "#响应" row registers Say as off. S
                    // becomes true only when ActiveTrigger is "Obj.Click", and that switches
                    // Obj.Say on.
                    Triggers = new[] { R("Click", "UGUI_EVENTTRIGGER", "Canvas.Button,点击") },
                    Actions = new[] { R("Say", "UGUI_SET_TEXT", "Label,clicked") },
                    States = new[] {
                        R("Obj", "Canvas"),
                        R("", "#触发", "Click", "", "Obj.S"),
                        R("", "#响应", "Say", "bool", "false"),
                        R("", "S", "bool", "false", "ActiveTrigger==\"Obj.Click\"", "state>true", "Obj.Say>true"),
                    },
                }.Load(data);
                // One frame before any click must leave the label untouched, because Say starts
                // off. The text may still be null, hence the ?? "".
                Engine.Frames(1);
                Assert.Equal("", label.text ?? "");
                // The click is only acted on during the following frame, which is why a frame runs
                // before the asserts.
                EventSystem.Click(button);
                Engine.Frames(1);
                Assert.Empty(Engine.Errors());
                Assert.Equal("clicked", label.text);
            }
        }
    }
}
