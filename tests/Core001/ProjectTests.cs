// Project job: a project behind the licence check (Main.Init) loads its sheets; the start trigger fires,
// states change by their conditions, responses change the scene objects they name, the timer action
// fires a custom trigger, a second project load/unload goes through Blue_Action_BlueprintProject, and
// BlueprintReset clears a project.
using System.Linq;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Core001
{
    public class ProjectTests
    {
        /// <summary>
        /// Game: START sets phase 1, which shows HUD.Panel and starts a 0.5 s timer; the timer fires the
        /// custom trigger "ping", which sets phase 2 and hides the panel again.
        /// </summary>
        internal static void WriteGame(TempData data, string name)
        {
            // data.Project gives the project's data folder, and the four sheets are written into
            // it.
            string dir = data.Project(name);
            Write(dir + "/公式表.xls", "MAIN", R("说明", "名称", "类型", "值", "小数"),
                R("", "Variable"), R("", "hits", "int", "0"));
            // ping is a CUSTOM trigger. Only the TIMER response later fires it, using its
            // parameters ping and 0.5.
            Write(dir + "/触发表.xls", "MAIN", R("说明", "ID", "类型", "参数"),
                R("", "go", "START", ""),
                R("", "ping", "CUSTOM", ""));
            Write(dir + "/响应表.xls", "MAIN", R("说明", "ID", "类型", "参数", "每帧"),
                R("", "panel", "UGUI", "HUD,Panel"),
                R("", "later", "TIMER", "ping,0.5"));
            // Rows with an empty object column belong to the object row above them, Game. They
            // hold two trigger rows, two response rows declared as bool states, and the phase
            // state.
            Write(dir + "/状态表.xls", "MAIN", R("说明", "对象", "路径/状态", "类型", "初始值", "条件", "状态表达式", "响应", "关联"),
                R("", "Game", ""),
                R("", "", "#触发", "go", "", "Game"),
                R("", "", "#触发", "ping", "", "Game"),
                R("", "", "#响应", "panel", "bool", "false"),
                R("", "", "#响应", "later", "bool", "false"),
                R("", "", "phase", "int", "0", "激活触发 == \"Game.go\"", "state>1", "Game.panel>true,Game.later>true"),
                R("", "", "", "", "", "激活触发 == \"Game.ping\" && Game.phase == 1", "state>2", "Game.panel>false"));
        }

        internal static GameObject MakeHud()
        {
            GameObject hud = new GameObject("HUD");
            hud.AddComponent<Canvas>();
            GameObject panel = new GameObject("Panel");
            panel.transform.SetParent(hud.transform);
            // The panel starts inactive, so if it becomes active, the panel response must have
            // done it.
            panel.SetActive(false);
            return panel;
        }

        [Fact]
        public void StartTrigger_StatesResponsesAndTimer()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                WriteGame(data, "Game");
                GameObject panel = MakeHud();
                BlueprintStart.Load("Game");
                Assert.Empty(Engine.Errors());

                Engine.Frames(1);
                Assert.Equal(1, FrameworkFormula.GetValue("Game", "Game.phase"));
                Assert.True(panel.activeSelf);

                // These further frames let the 0.5 s timer run out, so ping fires and sets phase
                // to 2.
                Engine.Frames(40);
                Assert.Equal(2, FrameworkFormula.GetValue("Game", "Game.phase"));
                Assert.False(panel.activeSelf);
                Assert.Contains("Game", StateGlobalFunc.ProjectList);
            }
        }
    
        [Fact]
        public void BlueprintProjectAction_UnloadsAndLoadsThroughMain_AndResetClears()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                WriteGame(data, "Game");
                MakeHud();
                string dir = data.Project("Hub");
                // Extra gets only a folder. Its load is then refused by the licence check, as the
                // later error shows, and not by the missing-folder error.
                data.Project("Extra");
                Write(dir + "/公式表.xls", "MAIN", R("说明", "名称", "类型", "值", "小数"), R("", "Variable"), R("", "n", "int", "0"));
                Write(dir + "/触发表.xls", "MAIN", R("说明", "ID", "类型", "参数"), R("", "go", "START", ""));
                // The parameters "Extra,Game" lead, after the first frame, to Game being unloaded
                // and Extra being passed on to be loaded.
                Write(dir + "/响应表.xls", "MAIN", R("说明", "ID", "类型", "参数", "每帧"), R("", "swap", "BLUEPRINT_PROJECT", "Extra,Game"));
                Write(dir + "/状态表.xls", "MAIN", R("说明", "对象", "路径/状态", "类型", "初始值", "条件", "状态表达式", "响应", "关联"),
                    R("", "Hub", ""),
                    R("", "", "#触发", "go", "", "Hub"),
                    R("", "", "#响应", "swap", "bool", "false"),
                    R("", "", "on", "bool", "false", "", "state>true", "Hub.swap>true"));

                Main main = BlueprintStart.Load("Game");
                // Passing the Main returned by the first Load puts both projects in one
                // ProjectList, in the order they were loaded.
                BlueprintStart.Load(main, "Hub");
                Assert.Empty(Engine.Errors());
                Assert.Equal(new[] { "Game", "Hub" }, StateGlobalFunc.ProjectList);
                Assert.NotNull(GameObject.Find("Game_EmptyObj"));

                Engine.Frames(1);
                // Game is unloaded, and Extra goes to Main.LoadProject, which the licence check refuses
                Assert.Equal(new[] { "Hub" }, StateGlobalFunc.ProjectList);
                // Unloading Game removes Game's formulas, while Hub's formulas stay.
                Assert.False(FrameworkFormula.IsCreated("Game", "Game.phase"));
                Assert.Contains(Engine.Errors(), e => e.Contains("项目：Extra") && e.Contains("加密锁定"));
                Assert.True(FrameworkFormula.IsCreated("Hub", "Hub.on"));

                // Clear takes Hub out of ProjectList and drops its formulas.
                BlueprintReset.Clear("Hub");
                Assert.Empty(StateGlobalFunc.ProjectList);
                Assert.False(FrameworkFormula.IsCreated("Hub", "Hub.on"));
            }
        }
    
        [Fact]
        public void AwakeTrigger_FiresForAnObjectThatIsActiveAtLoad()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                string dir = data.Project("Wake");
                Write(dir + "/公式表.xls", "MAIN", R("说明", "名称", "类型", "值", "小数"), R("", "Variable"), R("", "n", "int", "0"));
                Write(dir + "/触发表.xls", "MAIN", R("说明", "ID", "类型", "参数"), R("", "up", "AWAKE", ""));
                // This response row is not used by any state.
                Write(dir + "/响应表.xls", "MAIN", R("说明", "ID", "类型", "参数", "每帧"), R("", "noop", "BLUEPRINT_PROJECT", "null"));
                Write(dir + "/状态表.xls", "MAIN", R("说明", "对象", "路径/状态", "类型", "初始值", "条件", "状态表达式", "响应", "关联"),
                    R("", "Box", ""),
                    R("", "", "#触发", "up", "", "Box"),
                    R("", "", "awake", "bool", "false", "激活触发 == \"Box.up\"", "state>true"));

                BlueprintStart.Load("Wake");
                Assert.Empty(Engine.Errors());
                // The AWAKE trigger up fires within the first frame and sets awake to true.
                Engine.Frames(1);
                Assert.Equal(true, FrameworkFormula.GetValue("Wake", "Box.awake"));
            }
        }
    
        [Fact]
        public void ProjectWithoutFormulaTable_StillLoadsAndFollowsItsTriggers()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                string dir = data.Project("Plain");
                Write(dir + "/触发表.xls", "MAIN", R("说明", "ID", "类型", "参数"), R("", "go", "START", ""));
                Write(dir + "/响应表.xls", "MAIN", R("说明", "ID", "类型", "参数", "每帧"), R("", "noop", "BLUEPRINT_PROJECT", "null"));
                Write(dir + "/状态表.xls", "MAIN", R("说明", "对象", "路径/状态", "类型", "初始值", "条件", "状态表达式", "响应", "关联"),
                    R("", "Box", ""),
                    R("", "", "#触发", "go", "", "Box"),
                    R("", "", "started", "bool", "false", "ActiveTrigger == \"Box.go\"", "state>true"));

                BlueprintStart.Load("Plain");
                Assert.Empty(Engine.Errors());
                // A missing Formula sheet is logged only as a warning, so Errors stays empty. The
                // state Box.started can still be read through FrameworkFormula afterwards.
                Assert.Contains(Engine.Logged(LogType.Warning), w => w.Contains("该公式表不存在"));
                Engine.Frames(1);
                Assert.Equal(true, FrameworkFormula.GetValue("Plain", "Box.started"));
            }
        }
    }
}
