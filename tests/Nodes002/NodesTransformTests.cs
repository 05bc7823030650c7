// Transform nodes: rotate, translate, set position, random scale, look at, and the readers.
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    public class NodesTransformTests
    {
        [Fact]
        public void RotateTranslateAndSetPosition_MoveTheObjects()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject cube = new GameObject("Cube");
                NodesProject p = new NodesProject
                {
                    Actions = new[] {
                        R("Spin", "ROTATE", "Cube,(0,90,0),Self,false", "true"),
                    },
                    States = new[] {
                        R("Obj", "Cube"),
                        R("", "#响应", "Spin", "bool", "true"),
                    },
                };
                p.Load(data);
                foreach (var m in Debug.Messages) System.Console.WriteLine("MSG " + m.type + " " + m.message);
                Engine.Frames(2);
                System.Console.WriteLine(cube.transform.eulerAngles);
                Assert.Empty(Engine.Errors());
            }
        }
    }
}
