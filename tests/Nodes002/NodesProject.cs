// Test support for the node tests: writes one project's four sheets (MAIN of 触发表, 响应表, 状态表,
// 公式表, the fallback Main.Init reads without an index file) and loads it as Main does.
using System.Linq;
using Tests.Support;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    public class NodesProject
    {
        static readonly string[] Head = R("A", "B", "C", "D", "E", "F", "G", "H", "I");

        /// <summary>触发表 rows: ID, type, parameters.</summary>
        public string[][] Triggers = new string[0][];
        /// <summary>响应表 rows: ID, type, parameters, every frame ("true").</summary>
        public string[][] Actions = new string[0][];
        /// <summary>状态表 rows: object, scene object / #触发 / #响应 / state, then D to H.</summary>
        public string[][] States = new string[0][];
        /// <summary>公式表 rows: name (or Variable / Expression / BlueVar), type, value.</summary>
        public string[][] Formulas = new string[0][];

        /// <summary>Writes the sheets into the data folder and loads the project (Main.Init, then one frame).</summary>
        public void Load(TempData data, string name = "P")
        {
            string dir = data.Project(name);
            Write(dir + "/触发表.xls", "MAIN", Rows(Triggers));
            Write(dir + "/响应表.xls", "MAIN", Rows(Actions));
            Write(dir + "/状态表.xls", "MAIN", Rows(States));
            Write(dir + "/公式表.xls", "MAIN", Rows(Formulas));
            BlueprintStart.Load(name);
        }

        /// <summary>Column A stays empty: each row's cells start at B.</summary>
        static string[][] Rows(string[][] rows)
        {
            return new[] { Head }.Concat(rows.Select(r => new[] { "" }.Concat(r).ToArray())).ToArray();
        }
    }
}
