// Model job: STL and blank (auw text) import and export through ModelManager and the EJ_ importers and
// exporters, on a small file.
using System.IO;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests.Core001
{
    public class ModelTests
    {
        /// <summary>
        /// The file has two facets of three vertices each. The importer keeps each facet's vertices
        /// separate, so it gives 6 vertices and 6 triangle indices.
        /// </summary>
        const string Tetra =
@"solid tetra
facet normal 0 0 -1
 outer loop
  vertex 0 0 0
  vertex 1000 0 0
  vertex 0 1000 0
 endloop
endfacet
facet normal 0 -1 0
 outer loop
  vertex 0 0 0
  vertex 0 0 1000
  vertex 1000 0 0
 endloop
endfacet
endsolid tetra
";

        [Fact]
        public void StlAndBlank_ImportAndExportRoundTrip()
        {
            Engine.Reset();
            using (TempData data = new TempData(false))
            {
                string stl = data.File("models/tetra.stl");
                File.WriteAllText(stl, Tetra);

                ModelManager models = new ModelManager();
                // The position argument places the imported part at (1,2,3).
                GameObject part = models.Import(stl, "Part", new Vector3(1, 2, 3), Vector3.zero);
                Mesh mesh = part.GetComponent<MeshFilter>().mesh;
                Assert.Equal(6, mesh.vertices.Length);
                Assert.Equal(6, mesh.triangles.Length);
                Assert.Equal(new Vector3(1, 2, 3), part.transform.position);
                // A file that does not exist makes Import return null instead of a GameObject.
                Assert.Null(models.Import(data.File("models/none.stl"), "None"));

                // Export is checked in both ASCII (false) and binary (true) form, and each file
                // re-imports with the same 6 triangle indices.
                foreach (bool binary in new[] { false, true })
                {
                    string back = data.File("models/back" + binary + ".stl");
                    Assert.True(models.Export(back, part.transform, binary));
                    GameObject again = models.Import(back, "Again" + binary);
                    Assert.Equal(6, again.GetComponent<MeshFilter>().mesh.triangles.Length);
                }

                GameObject child = new GameObject("Child");
                child.transform.SetParent(part.transform);
                // The child is offset 5 up in local space. After the auw round trip its world
                // position is the part's (1,2,3) plus (0,5,0), which is (1,7,3). This shows the
                // file keeps both the hierarchy and the offsets.
                child.transform.localPosition = new Vector3(0, 5, 0);
                string auw = data.File("models/part.auw");
                Assert.True(new EJ_BlankExporter().Export(auw, part.transform, false));
                GameObject rebuilt = new EJ_BlankImporter().Import(auw);
                Assert.Equal("Part", rebuilt.name);
                Assert.Equal(6, rebuilt.GetComponent<MeshFilter>().mesh.triangles.Length);
                Transform rebuiltChild = rebuilt.transform.Find("Child");
                Assert.NotNull(rebuiltChild);
                Assert.Equal(new Vector3(1, 7, 3), rebuiltChild.position);

                // An unmarked model of more than 21845 triangles comes as two meshes, both moved by the
                // model's centre: the last triangle, 10 m beside the others, stays 10 m beside them
                string big = data.File("models/big.stl");
                using (BinaryWriter writer = new BinaryWriter(File.Create(big)))
                {
                    // The binary STL layout is an 80-byte header, then a 32-bit triangle count,
                    // then for each triangle a normal, three vertices and a 2-byte attribute.
                    writer.Write(new byte[80]);
                    writer.Write(21846u);
                    for (int i = 0; i < 21846; i++)
                    {
                        // Only the last triangle, i = 21845, is moved to x = 10000. The first
                        // 21845 triangles make 21845 × 3 = 65535 vertices in the first mesh, and
                        // the 21846th triangle goes to the child Big_1.
                        float x = i < 21845 ? 0 : 10000;
                        foreach (float f in new[] { 0, 0, 1, x, 0, 0, x + 1000, 0, 0, x, 1000, 0 }) writer.Write(f);
                        writer.Write((ushort)0);
                    }
                }
                GameObject bigPart = models.Import(big, "Big");
                Vector3 first = bigPart.GetComponent<MeshFilter>().mesh.vertices[0];
                Vector3 last = bigPart.transform.Find("Big_1").GetComponent<MeshFilter>().mesh.vertices[0];
                // The file places the two first vertices 10000 apart, and after import they are 10
                // apart. Both meshes were therefore shifted by the same centre, and that gap is
                // kept.
                Assert.Equal(10f, last.x - first.x, 3);
            }
        }
    }
}
