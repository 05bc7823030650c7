// Test support: a fresh start for each test (the engine stand-in's scene and the project's own statics,
// as a new run of the program would have them) and running frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Blueprint.framework.impl;
using UnityEngine;

namespace Tests.Support
{
    public static class Engine
    {
        /// <summary>
        /// Clears the scene (EngineLoop.Reset), runs the project's own reset (BlueprintReset.Clear) and puts
        /// back the statics that a new run starts with: StateGlobalVar, the loaders' once-only flags, the speech part and the
        /// type and extension registries that only a new run empties.
        /// </summary>
        public static void Reset()
        {
            EngineLoop.Reset();
            BlueprintReset.Clear();
            Expression.impl.ExpressionManager.Clear();

            StateGlobalVar.CurrentStateID = "";
            StateGlobalVar.Debug = false;
            StateGlobalVar.IsEditor = false;
            StateGlobalVar.IsRecorder = false;
            StateGlobalVar.CurrentPlayState = PlayState.Free;
            StateGlobalVar.TaskName = "";
            StateGlobalVar.MAIN_TRANSFORM = null;
            StateGlobalVar.IsEncrypted = false;
            StateGlobalVar.IsTriggerIDSet = false;
            StateGlobalVar.IsStateIDSet = false;
            StateGlobalVar.ActiveProjectName = "";

            Assembly game = typeof(StateGlobalVar).Assembly;
            SetStatic(game, "Blueprint.ExcelLoad.ExcelDataLoader", "_loaded", false);
            SetStatic(game, "Blueprint.framework.impl.FrameworkInitializer", "_loaded", false);
            // the speech part finds its program in the data folder once a run
            SetStatic(game, "Blueprint.extension.Action.WindowsVoiceControl", "_instance", null);
            foreach (string type in new[] {
                "Blueprint.framework.impl.InputTypeConfig",
                "Blueprint.framework.impl.TriggerExtensionManager",
                "Blueprint.framework.impl.ActionExtensionManager",
                "Blueprint.framework.impl.StateExtensionManager" })
            {
                CallStatic(game, type, "Clear");
            }
            foreach (string field in new[] { "_allowTypeDic", "_blueVarClassDic" })
            {
                ((IDictionary)GetStatic(game, "Blueprint.framework.impl.BlueVarManager", field)).Clear();
            }
            // the objects that blink by material (a new run has none)
            foreach (string field in new[] { "OBJ_OldMats_Dic", "OBJ_ColorMats_Dic", "OBJ_time" })
            {
                ((IDictionary)GetStatic(game, "HighlightByChangeMatsControl", field)).Clear();
            }
            while (FrameworkErrorManager.Count > 0)
            {
                FrameworkErrorManager.Print();
            }
            lock (Debug.Messages) Debug.Messages.Clear();
        }

        public static void Frames(int count)
        {
            EngineLoop.Run(count);
        }

        /// <summary>The messages logged at a level since the last Reset (or ClearLog).</summary>
        public static List<string> Logged(LogType type)
        {
            lock (Debug.Messages)
            {
                return Debug.Messages.Where(m => m.type == type).Select(m => m.message).ToList();
            }
        }

        public static List<string> Errors() { return Logged(LogType.Error).Concat(Logged(LogType.Exception)).ToList(); }

        public static void ClearLog()
        {
            lock (Debug.Messages) Debug.Messages.Clear();
        }

        static object GetStatic(Assembly asm, string type, string field)
        {
            return asm.GetType(type, true).GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        static void SetStatic(Assembly asm, string type, string field, object value)
        {
            asm.GetType(type, true).GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        static void CallStatic(Assembly asm, string type, string method)
        {
            asm.GetType(type, true).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null).Invoke(null, null);
        }
    }
}
