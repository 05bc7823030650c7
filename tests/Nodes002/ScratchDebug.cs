using System.Linq;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Tests.Support.Sheets;
namespace Tests.Nodes002
{
    public class ScratchDebug
    {
        ITestOutputHelper o; public ScratchDebug(ITestOutputHelper o){this.o=o;}
        void Dump(){ foreach (GameObject g in Object.FindObjectsOfType<GameObject>()) { Collider c=g.GetComponent<Collider>(); o.WriteLine(g.name+" "+g.transform.position+" parent="+(g.transform.parent?g.transform.parent.name:"-")+" col="+(c?c.bounds.ToString():"")+" rb="+(g.GetComponent<Rigidbody>()!=null)); } }
        [Fact]
        public void Precise()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject box = new GameObject("Box");
                box.transform.position = new Vector3(-5, 10, 0);
                box.AddComponent<BoxCollider>();
                box.AddComponent<MeshRenderer>();
                GameObject wall = new GameObject("Wall");
                wall.transform.position = new Vector3(0, 10, 0);
                wall.AddComponent<BoxCollider>();
                wall.AddComponent<MeshRenderer>();
                new NodesProject
                {
                    Formulas = new[] { R("BlueVar"), R("hitAt", "vector3", "0,0,0") },
                    Actions = new[] { R("Probe", "PRECISE_COLLISION", "Box,Wall,World,(1,0,0),*hitAt") },
                    States = new[] { R("Obj", "Box"), R("", "#响应", "Probe", "bool", "true") },
                }.Load(data);
                Dump();
                for (int i=0;i<400;i++){ Engine.Frames(1); if (Engine.Logged(LogType.Log).Any(m=>m.StartsWith("精确"))) { o.WriteLine("done at "+i); break; } } Dump(); o.WriteLine(BlueVarManager.GetBlueVar("hitAt").GetValue().ToString());
                foreach (string m in Engine.Logged(LogType.Log).Concat(Engine.Errors())) o.WriteLine(m);
            }
        }
    }
}
