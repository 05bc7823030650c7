// Maths, random, conversion and value nodes, and the variable nodes (bool, string, list), through a
// project loaded as Main loads it; results land in the project's BlueVars.
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    public class NodesValueTests
    {
        /// <summary>
        /// Reads a BlueVar's current value by name. The casts in the asserts show the stored type,
        /// for example float for sum and int for prod.
        /// </summary>
        static object Var(string name) { return BlueVarManager.GetBlueVar(name).GetValue(); }

        /// <summary>One object "Obj" (on scene object "Host") whose actions are all switched on at load.</summary>
        internal static NodesProject AllOn(string[][] formulas, params string[][] actions)
        {
            // The first state row binds "Obj" to the scene object "Host". Each action then gets a
            // "#响应" row with value true, keyed by its name in a[0], so it runs at load.
            List<string[]> states = new List<string[]> { R("Obj", "Host") };
            foreach (string[] a in actions) states.Add(R("", "#响应", a[0], "bool", "true"));
            // Formulas are passed through unchanged. Triggers are left unset, so only the
            // load-time switch-on runs the actions.
            return new NodesProject { Formulas = formulas, Actions = actions, States = states.ToArray() };
        }

        [Fact]
        public void MathsRandomAndConversions_WriteTheirResults()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                // The "BlueVar" row opens the variable block, and each following row is name, type
                // and initial value. The actions write their results into these through "*name"
                // arguments.
                AllOn(new[] { R("BlueVar"), R("sum", "float", "0"), R("prod", "int", "0"), R("root", "float", "0"),
                              R("dice", "int", "0"), R("parsed", "float", "0"), R("v", "vector3", "0,0,0"), R("red", "float", "0"),
                              R("big", "int", "100000"), R("fprod", "float", "0"),
                              R("lerp", "vector3", "0,0,0") },
                    R("Add", "FlOAT_ADD", "1.5,2,*sum"),
                    R("Mul", "INT_MULTIPLY", "3,4,*prod"),
                    R("Sqrt", "MATH_SQRT", "16,*root"),
                    R("Dice", "RANDOM_INT", "1,7,*dice"),
                    R("Parse", "STRING_TO_FLOAT", "12.5,*parsed"),
                    R("VAdd", "VECTOR3_ADD", "(1,2,3),(1,1,1),*v"),
                    R("Red", "GET_COLOR_RGBA", "(255,0,0,255),*red,none,none,none"),
                    R("FMul", "FLOAT_MULTIPLY", "*big,*big,*fprod"),
                    R("Lerp", "VECTOR3_INTERPOLATE", "linear,(0,0,0),(1,0,0),0.11,*lerp", "true")).Load(data);
                // An empty error log confirms every action found its variables and ran without
                // reporting.
                Assert.Empty(Engine.Errors());
                Assert.Equal(3.5f, (float)Var("sum"));
                Assert.Equal(12, (int)Var("prod"));
                Assert.Equal(4f, (float)Var("root"));
                // RANDOM_INT with bounds 1 and 7 is asserted to land in 1..6, so the upper bound
                // is never produced.
                Assert.InRange((int)Var("dice"), 1, 6);
                Assert.Equal(12.5f, (float)Var("parsed"));
                Assert.Equal(new Vector3(2, 3, 4), (Vector3)Var("v"));
                // Red's 255 channel reads back as 1. Only the red output is bound to a variable.
                Assert.Equal(1f, (float)Var("red"));
                Assert.Equal(1e10f, (float)Var("fprod"));   // two ints whose product passes int's range
                Engine.Frames(10);                                                // 0.11 s is no whole number of frames
                // Equality is exact, so after 10 frames the interpolation has ended on the target
                // itself, not short of it.
                Assert.Equal(new Vector3(1, 0, 0), (Vector3)Var("lerp"));
            }
        }

        [Fact]
        public void VariableActions_SetFlipStringAndList()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                // "int,1,2" is the list's element type followed by its two items.
                AllOn(new[] { R("BlueVar"), R("flag", "bool", "false"), R("other", "bool", "true"), R("s", "string", ""),
                              R("list", "list", "int,1,2"), R("count", "int", "0"), R("nor", "bool", "false") },
                    R("Set", "SET_BOOL", "*flag,true"),
                    R("Flip", "BOOL_FLIP", "*other"),
                    R("Str", "SET_STRING_VALUE", "hello,*s"),
                    R("Push", "List_Add", "*list,5,-1"),
                    R("Count", "List_Count", "*list,*count"),
                    R("Nor", "BOOL_OPERATOR", "false,false,或非,*nor")).Load(data);
                Assert.Empty(Engine.Errors());
                Assert.True((bool)Var("flag"));
                // BOOL_FLIP turns other from its initial true to false.
                Assert.False((bool)Var("other"));
                Assert.Equal("hello", (string)Var("s"));
                // Count reads 3, meaning Push's 5 was already in the list: Push ran before Count,
                // in row order.
                Assert.Equal(3, (int)Var("count"));
                // NOR of false and false gives true.
                Assert.True((bool)Var("nor"));
            }
        }

        [Fact]
        public void KeyboardTrigger_ChangesTheStateAndRunsItsAction()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject cube = new GameObject("Cube");
                // KeyA fires on key A. S turns on only for "Obj.KeyA", and then switches Move on,
                // which sets Cube's world x to 3.
                new NodesProject
                {
                    Triggers = new[] { R("KeyA", "KEY_DOWN", "A") },
                    Actions = new[] { R("Move", "SET_POSITION", "Cube,World,x,3") },
                    States = new[] {
                        R("Obj", "Cube"),
                        R("", "#触发", "KeyA", "", "Obj.S"),
                        R("", "#响应", "Move", "bool", "false"),
                        R("", "S", "bool", "false", "ActiveTrigger==\"Obj.KeyA\"", "state>true", "Obj.Move>true"),
                    },
                }.Load(data);
                // recorded triggers (the input ones) update in the Empty play state, which the TEE sets
                StateGlobalVar.CurrentPlayState = PlayState.Empty;
                // Two frames without a key press leave x at 0, because Move starts off.
                Engine.Frames(2);
                Assert.Equal(0f, cube.transform.position.x);
                // The pressed key is only seen on the next frame, when the trigger fires, S turns
                // true and Move runs.
                Input.SetKeyDown(KeyCode.A);
                Engine.Frames(1);
                Assert.Empty(Engine.Errors());
                Assert.Equal(3f, cube.transform.position.x);
            }
        }
    }
}
