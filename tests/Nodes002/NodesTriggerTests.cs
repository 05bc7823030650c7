// Trigger nodes (collision volume, object mouse press, value and object compare, GameObject state)
// driving their states through a project loaded as Main loads it, and the error paths of the node
// parameters: a wrong parameter gives the node's own error and the load goes on without a throw.
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    /// <summary>
    /// The first test runs two rounds: inputs that leave only the empty-variable check holding,
    /// then inputs that make every trigger hold. The theory checks the error text given for bad
    /// parameters.
    /// </summary>
    public class NodesTriggerTests
    {
        /// <summary>
        /// Reads a state of project P by its Obj.-prefixed name as a bool.
        /// </summary>
        static bool State(string name) { return (bool)FrameworkFormula.GetStateVariable("P", name).GetValue(); }

        /// <summary>
        /// Builds a state row that starts false and turns true when the named trigger is the active
        /// one. For example, On("SHit", "Hit") waits for ActiveTrigger=="Obj.Hit".
        /// </summary>
        static string[] On(string state, string trigger)
        {
            return R("", state, "bool", "false", "ActiveTrigger==\"Obj." + trigger + "\"", "state>true");
        }

        [Fact]
        public void Triggers_CollisionMousePressCompareAndActive()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                // Tagged MainCamera and set 10 units back on z, so the wall at the origin is in
                // front of it and its screen point, used for the mouse below, lands on the wall.
                Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
                cam.tag = "MainCamera";
                cam.transform.position = new Vector3(0, 0, -10);
                GameObject wall = new GameObject("Wall");
                wall.AddComponent<BoxCollider>();
                GameObject ball = new GameObject("Ball");
                ball.transform.position = new Vector3(5, 0, 0);
                ball.AddComponent<BoxCollider>();
                // Ball starts 5 units from the wall with a Rigidbody. Moving it onto the wall is
                // what makes the collision.
                ball.AddComponent<Rigidbody>();
                GameObject lamp = new GameObject("Lamp");
                GameObject pad = new GameObject("Pad");
                // The 2D pair sits at y = -20, away from the 3D pair, with Puck 5 units off Pad
                // until it is moved onto it.
                pad.transform.position = new Vector3(0, -20, 0);
                pad.AddComponent<BoxCollider2D>();
                GameObject puck = new GameObject("Puck");
                puck.transform.position = new Vector3(5, -20, 0);
                puck.AddComponent<BoxCollider2D>();
                puck.AddComponent<Rigidbody2D>();
                new NodesProject
                {
                    // speed 1 is below the 5 of Fast. lamp names Lamp, and lampOn is where Lit
                    // writes the lamp's active state. hit and gone start with no object.
                    Formulas = new[] { R("BlueVar"), R("hit", "gameobject", ""), R("speed", "float", "1"),
                                       R("lamp", "gameobject", "Lamp"), R("lampOn", "bool", "false"),
                                       R("gone", "gameobject", "") },
                    Triggers = new[] {
                        R("Hit", "COLLISION_ENTER", "*hit,None"),
                        R("Press", "ON_MOUSE_DOWN", ""),
                        R("Fast", "FLOAT_COMPARE", "*speed,5,0,>"),
                        R("Lit", "GAMEOBJECT_IS_ACTIVE", "*lamp,*lampOn"),
                        R("Same", "OBJECT_COMPARE", "*hit,Ball,None,true"),
                        R("Empty", "GAMEOBJECT_IS_NULL", "*gone,None"),
                        R("Touch", "COLLISION_STAY_2D", "None,Puck,Pad"),
                    },
                    States = new[] {
                        R("Obj", "Wall"),
                        R("", "#触发", "Hit", "", "Obj.SHit"),
                        R("", "#触发", "Press", "", "Obj.SPress"),
                        R("", "#触发", "Fast", "", "Obj.SFast"),
                        R("", "#触发", "Lit", "", "Obj.SLit"),
                        R("", "#触发", "Same", "", "Obj.SSame"),
                        R("", "#触发", "Empty", "", "Obj.SEmpty"),
                        R("", "#触发", "Touch", "", "Obj.STouch"),
                        On("SHit", "Hit"), On("SPress", "Press"), On("SFast", "Fast"), On("SLit", "Lit"),
                        On("SSame", "Same"), On("SEmpty", "Empty"), On("STouch", "Touch"),
                    },
                }.Load(data);
                // recorded triggers (the mouse ones) update in the Empty play state, which the TEE sets
                StateGlobalVar.CurrentPlayState = PlayState.Empty;
                lamp.SetActive(false);
                // In the first round nothing touches, no button is down, speed is 1 and the lamp
                // is off.
                Engine.Frames(2);
                Assert.False(State("Obj.SHit") || State("Obj.SPress") || State("Obj.SFast") || State("Obj.SLit")
                             || State("Obj.SSame") || State("Obj.STouch"));
                Assert.True(State("Obj.SEmpty"));       // the variable holds no object

                // Second round: Ball onto Wall, Puck onto Pad, the mouse over the wall with the
                // left button held, speed 7 above 5 and the lamp on.
                ball.transform.position = Vector3.zero;
                puck.transform.position = pad.transform.position;
                Input.mousePosition = cam.WorldToScreenPoint(wall.transform.position);
                Input.SetMouseButton(0, true);
                ((BlueFloat)BlueVarManager.GetBlueVar("speed")).Value = 7;
                lamp.SetActive(true);
                Engine.Frames(2);
                Assert.Empty(Engine.Errors());
                Assert.True(State("Obj.SHit"));
                // COLLISION_ENTER also stores the object that hit in hit, and OBJECT_COMPARE then
                // finds it equal to Ball.
                Assert.Same(ball, ((BlueGameObject)BlueVarManager.GetBlueVar("hit")).Value);
                Assert.True(State("Obj.SPress"));
                Assert.True(State("Obj.SFast"));
                Assert.True(State("Obj.SLit"));
                Assert.True(State("Obj.SSame"));        // the variable now holds the object named
                Assert.True(State("Obj.STouch"));       // the listed 2D object stays on the pad
                Assert.True((bool)BlueVarManager.GetBlueVar("lampOn").GetValue());
            }
        }

        /// <summary>
        /// Each case gives a node one bad parameter. It expects an error that starts with the
        /// node's type and its listed name joined by |.
        /// </summary>
        [Theory]
        [InlineData("ROTATE", "Nope,(0,90,0),Self,false", "ROTATE|自转")]
        [InlineData("SET_STRING_VALUE", "hello,*missing", "SET_STRING_VALUE|字符串赋值")]
        [InlineData("FlOAT_ADD", "1,2,*missing", "FlOAT_ADD|浮点数加法")]
        [InlineData("UGUI_SET_TEXT", "NoLabel,x", "UGUI_SET_TEXT|设置UGUI文字")]
        [InlineData("VECTOR3_NORMALIZE", "*missing,*missing2", "VECTOR3_NORMALIZE|向量标准化")]
        [InlineData("CHARACTER_MOVE", "Nope,(1,0,0),World,true", "CHARACTER_MOVE|角色控制器移动")]
        [InlineData("PRECISE_COLLISION", "Nope,Host,World,(1,0,0),*hit", "PRECISE_COLLISION|精确碰撞")]
        [InlineData("Blue_Action_AudioPlay", "NoSuchClip,true,1", "Blue_Action_AudioPlay|声音播放")]
        [InlineData("VISUAL_PATH", "Nope,Fly,5", "VISUAL_PATH|一代平台路径运动")]
        [InlineData("KEY_DOWN", "NotAKey", "KEY_DOWN|键盘按下")]
        [InlineData("FLOAT_APPROXIMATELY", "1,1,Maybe", "FLOAT_APPROXIMATELY|浮点数等于")]
        [InlineData("OBJECT_COMPARE", "Host,Nope,None,true", "OBJECT_COMPARE|通用对象比较")]
        [InlineData("GET_MATERIAL", "*nothing,0,true,*nothing", "GET_MATERIAL|获取材质球")]
        public void WrongParameter_GivesTheNodesOwnError(string type, string parameters, string id)
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                // These three types are triggers and go in the trigger sheet with a #触发 row. The
                // rest are actions switched on by their initial true.
                bool trigger = type == "KEY_DOWN" || type == "FLOAT_APPROXIMATELY" || type == "OBJECT_COMPARE";
                NodesProject p = new NodesProject
                {
                    States = new[] { R("Obj", "Host"), trigger ? R("", "#触发", "N") : R("", "#响应", "N", "bool", "true") },
                    Formulas = new[] { R("BlueVar"), R("nothing", "gameobject", "") },   // a variable that holds no object yet
                };
                if (trigger) p.Triggers = new[] { R("N", type, parameters) };
                else p.Actions = new[] { R("N", type, parameters) };
                p.Load(data);
                Engine.Frames(1);
                // The error may begin with a space before the id, so both forms are accepted.
                Assert.Contains(Engine.Logged(LogType.Error), m => m.StartsWith(id) || m.StartsWith(" " + id));
                // No exception is logged: the bad parameter is reported and the load carries on.
                Assert.Empty(Engine.Logged(LogType.Exception));
            }
        }
    }
}
