/*
 * Drives the three Tools commands through the shared App fixture on small generated files and
 * checks the draw calls of a later frame, in which the first call is the mesh and the rest come
 * from the tool. Line tests read back vertex positions and colours. Flood tests read per-vertex
 * and per-facelet colours, and the ISO test reads the surface's triangles. Grid builds a point
 * file in which T equals X.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace PelvaFen.Tests
{
    /// <summary>
    /// Tools > Contour lines, Flood contours and ISO surface.
    /// </summary>
    [Collection("App")]
    public class ContourTests
    {
        readonly App app;

        public ContourTests(App app)
        {
            this.app = app;
        }

        /// <summary>
        /// A 4 x 2 x 2 grid whose T equals X, so its cells run from X = 0 to X = 3.
        /// </summary>
        public static string Grid()
        {
            StringBuilder s = new StringBuilder("VARIABLES = \"X\", \"Y\", \"Z\", \"T\"\nZONE I=4, J=2, K=2, F=POINT\n");
            for (int k = 0; k < 2; k++)
                for (int j = 0; j < 2; j++)
                    for (int i = 0; i < 4; i++)
                        s.AppendFormat("{0} {1} {2} {0}\n", i, j, k);
            return App.Write(s.ToString());
        }

        [Fact]
        public void ContourLinesCrossTheEdgesWhereTheLevelFalls()
        {
            // The square's T is 3X; its quad is fanned into four facelets around the centre
            // (T 1.5). Levels 1 and 2 each cross three facelets, at X = 1/3 and X = 2/3.
            app.WithFile(App.Write(FileTests.Square), file =>
            {
                app.Contours("Contour lines...", 2, 3);
                // Skip(1) drops the mesh, which is drawn first, leaving one call per level.
                DrawCall[] lines = App.LaterFrame(file).Skip(1).ToArray();
                Assert.Equal(2, lines.Length);
                for (int level = 1; level <= 2; level++)
                {
                    Assert.Equal(PrimitiveType.LineList, lines[level - 1].PrimitiveType);
                    Assert.Equal(3, lines[level - 1].PrimitiveCount);
                    CustomVertex.PositionNormalColored[] verts = App.Vertices(lines[level - 1]);
                    // With T = 3X, level L lies at X = L / 3, so level 1 is at 1/3 and level 2 at
                    // 2/3.
                    Assert.All(verts, v => Assert.Equal(level / 3.0, v.X, 5));
                    Assert.All(verts, v => Assert.Equal(ScoOteRColorPalet.GetColor(level), v.Color));
                    // The Y values of the six endpoints follow the order in which the facelets are
                    // cut; comparing them at four decimals absorbs float error.
                    double[] ys = level == 1 ? new[] { 0, 1 / 3.0, 1, 2 / 3.0, 1 / 3.0, 2 / 3.0 } : new[] { 0, 1 / 3.0, 2 / 3.0, 1 / 3.0, 1, 2 / 3.0 };
                    Assert.Equal(ys.Select(y => y.ToString("0.0000")), verts.Select(v => v.Y.ToString("0.0000")));
                }
            });
        }

        [Fact]
        public void AVertexAtTheLevelGivesEachFaceOneSegment()
        {
            // T is 2X, so the centre of the fan lies exactly on level 1: three facelets touch it.
            app.WithFile(App.Write("VARIABLES = \"X\", \"Y\", \"T\", \"P\"\nZONE I=2, J=2, F=POINT\n0 0 0 0\n1 0 2 0\n0 1 0 0\n1 1 2 0\n"), file =>
            {
                app.Contours("Contour lines...", 1, 3);
                // Index 1 is the single contour call after the mesh.
                Assert.Equal(3, App.LaterFrame(file)[1].PrimitiveCount);
            });
        }

        [Fact]
        public void CancelOrAnEntryThatIsNotANumberCreatesNothing()
        {
            app.WithFile(App.Write(FileTests.Square), file =>
            {
                // For each tool the test cancels, then enters a count that is not a number, then
                // leaves the second entry empty; after all nine dialogs the frame must still hold
                // only the mesh.
                foreach (string tool in new[] { "Contour lines...", "Flood contours...", "ISO surface..." })
                {
                    app.Answer<ISOsurfaceOption>(dialog => ((Button)dialog.Controls["button2"]).PerformClick(), "Tools", tool);
                    foreach (string[] entries in new[] { new[] { "two", "1" }, new[] { "2", "" } })
                        app.Answer<ISOsurfaceOption>(dialog =>
                        {
                            dialog.Controls["textBox1"].Text = entries[0];
                            dialog.Controls["textBox2"].Text = entries[1];
                            ((Button)dialog.Controls["button1"]).PerformClick();
                        }, "Tools", tool);
                }
                Assert.Single(App.LaterFrame(file));
            });
        }

        [Fact]
        public void FloodContoursColourEachFaceByItsBand()
        {
            app.WithFile(App.Write(FileTests.Square), file =>
            {
                app.Contours("Flood contours...", 2, 3);
                DrawCall flood = App.LaterFrame(file).Last();
                Assert.Equal(PrimitiveType.TriangleList, flood.PrimitiveType);
                // Facelet means 1.5, 2.5, 1.5 and 0.5 fall in the bands of 1, 2, 1 and the minimum.
                int[] colours = new[] { 1, 2, 1, 0 }.Select(level => ScoOteRColorPalet.GetColor(level)).ToArray();
                Assert.Equal(colours.SelectMany(c => new[] { c, c, c }), App.Vertices(flood).Select(v => v.Color));
                // The renderer's facelets keep the same band colours, one per facelet and in the
                // same order as the vertex triples.
                Assert.Equal(colours, App.Field<ScoOteRRenDereR>(file, "ScoOteR").FACELETS.Select(f => f.Color));
            });
        }

        [Fact]
        public void AnOddLastTriangleIsFlooded()
        {
            // Three triangles carry T from 0 to 4; a count of 3 after flooding shows that the
            // third, unpaired triangle is kept.
            app.WithFile(App.Write("VARIABLES = \"X\", \"Y\", \"T\", \"P\"\nZONE N=5, E=3, F=FEPOINT, ET=TRIANGLE\n0 0 0 0\n1 0 1 0\n1 1 2 0\n0 1 3 0\n2 1 4 0\n1 2 3\n1 3 4\n2 5 3\n"), file =>
            {
                app.Contours("Flood contours...", 1, 3);
                Assert.Equal(3, App.LaterFrame(file).Last().PrimitiveCount);
            });
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void AnISOSurfaceOfALinearFieldIsFlat(int smoothness)
        {
            // Grid's T runs from 0 to 3, and the single level is checked at X = 1.5, a plane
            // through the middle cells. Across Y 0 to 1 and Z 0 to 1 that plane is one square, so
            // two triangles at either smoothness.
            app.WithFile(Grid(), file =>
            {
                app.Contours("ISO surface...", 1, 3, smoothness);
                DrawCall surface = App.LaterFrame(file).Last();
                Assert.Equal(PrimitiveType.TriangleList, surface.PrimitiveType);
                Assert.Equal(2, surface.PrimitiveCount);
                Assert.All(App.Vertices(surface), v => Assert.Equal(1.5f, v.X));
            });
        }
    }
}
