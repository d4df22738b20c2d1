/*
 * Checks how file windows open, load and close through the shared App fixture. Each test writes or
 * reuses a data file, opens it as File > Open would, and inspects what a later frame draws, the
 * renderer's bounds, the device lights or the palette window. The closing test opens without
 * WithFile so that it can close the window itself and then check that frames stop.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace PelvaFen.Tests
{
    /// <summary>
    /// Start, File > Open with each zone kind, the load error, and closing a file window.
    /// </summary>
    [Collection("App")]
    public class FileTests
    {
        readonly App app;

        public FileTests(App app)
        {
            this.app = app;
        }

        [Fact]
        public void MenuCommandsDoNothingWithoutAFile()
        {
            // Click fails if a command does not return within five seconds, as an opened dialog
            // would block it; the unchanged form count shows that no window opened either.
            int forms = app.On(() => Application.OpenForms.Count);
            app.Click("View", "Wireframe");
            app.Click("View", "Invert normals");
            app.Click("View", "Render options...");
            app.Click("Tools", "Contour lines...");
            app.Click("Tools", "Flood contours...");
            app.Click("Tools", "ISO surface...");
            Assert.Equal(forms, app.On(() => Application.OpenForms.Count));
        }

        [Fact]
        public void OpeningTheSampleDrawsItsMeshAndShowsThePalette()
        {
            // Another reader holds the file and lets others only read it.
            using (new System.IO.FileStream(App.Sample, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            app.WithFile(App.Sample, file =>
            {
                // With no tool used, the frame holds only the mesh.
                DrawCall mesh = App.LaterFrame(file).Single();
                Assert.Equal(PrimitiveType.TriangleList, mesh.PrimitiveType);
                // 5 x 5 x 5 points: 16 quads in each of 5 layers, and 4 x 16 cells of 5 more quads.
                Assert.Equal(5 * 16 * 2 + 4 * 16 * 10, mesh.PrimitiveCount);
                Assert.Equal("T", app.Label(file, "Paramter"));
                // The palette labels the minimum 0 and the maximum 12 of T with different numbers
                // of decimals, and the expected strings use the same patterns.
                Assert.Equal(0.0.ToString("0.0000000"), app.Label(file, "val1"));
                Assert.Equal(12.0.ToString("0.00000000"), app.Label(file, "val10"));
                Bitmap bar = app.On(() =>
                {
                    Control box = app.PaletOf(file).Controls["pictureBox1"];
                    Bitmap bitmap = new Bitmap(box.Width, box.Height);
                    box.DrawToBitmap(bitmap, new Rectangle(0, 0, box.Width, box.Height));
                    return bitmap;
                });
                // The colour bar's top row has the colour of level 0, and row 119, its bottom, has
                // the colour of level 12.
                Assert.Equal(ScoOteRColorPalet.GetColor(0), bar.GetPixel(10, 0).ToArgb());
                Assert.Equal(ScoOteRColorPalet.GetColor(12), bar.GetPixel(10, 119).ToArgb());
            });
        }

        [Theory]
        [InlineData("TITLE = \"No variables\"\nZONE I=2, J=2, F=POINT\n0 0 0 0\n")]
        [InlineData("X\n")]
        [InlineData("")]
        public void AFileWithoutVariablesShowsTheErrorAndKeepsNoWindow(string content)
        {
            string path = App.Write(content);
            // BeginInvoke is needed because the error message is modal and keeps OpenFile from
            // returning; the test waits for the modal form and reads its text from its private
            // string fields.
            System.IAsyncResult open = app.Studio.BeginInvoke((System.Action)(() => app.Studio.OpenFile(path)));
            Form message = null;
            App.Wait(() => (message = app.On(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal))) != null);
            string text = app.On(() => string.Concat(message.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(message))));
            Assert.Contains("Error Loading File", text);
            app.On(() => message.Close());
            // OpenFile must return once the message is closed, and no child window may remain.
            Assert.True(open.AsyncWaitHandle.WaitOne(5000));
            app.Studio.EndInvoke(open);
            Assert.Empty(app.On(() => app.Studio.MdiChildren));
        }

        /// <summary>
        /// Four points make one quad, with T = 3X and P counting 0 to 3.
        /// </summary>
        public const string Square = "TITLE = \"Square\"\nVARIABLES = \"X\", \"Y\", \"T\", \"P\"\nZONE I=2, J=2, F=POINT\n0 0 0 0\n1 0 3 1\n0 1 0 2\n1 1 3 3\n";

        /// <summary>
        /// Face counts are in triangles: a quad gives 2, and an ordered three-dimensional zone
        /// gives its layer quads plus five quads for each cell, so the 2 x 2 x 2 block gives 4 + 10
        /// = 14 and the brick gives 12. Z is stored negated, so Z from 0 to 1 yields bounds 0,0,-1
        /// to 1,1,0, and two zones share one mesh and one set of bounds.
        /// </summary>
        [Theory]
        [InlineData(Square, 2, "0,0,0 0,1,0 1,0,0 1,1,0", "0,0,0 1,1,0")]
        [InlineData("VARIABLES = \"X\", \"Y\", \"Z\", \"T\"\nZONE I=2, J=2, K=2, F=BLOCK\n0 1 0 1 0 1 0 1\n0 0 1 1\n0 0 1 1\n0 0 0 0 1 1 1 1\n0 1 2 3 4 5 6 7\n",
            14, "0,0,-1 0,0,0 0,1,-1 0,1,0 1,0,-1 1,0,0 1,1,-1 1,1,0", "0,0,-1 1,1,0")]
        [InlineData("VARIABLES = \"X\", \"Y\", \"T\", \"P\"\nZONE I=2, J=2, F=BLOCK\n0 1 0 1\n0 0 1 1\n0 1 2 3\n0 0 0 0\nZONE I=2, J=2, F=BLOCK\n2 3 2 3\n0 0 1 1\n0 1 2 3\n0 0 0 0\n",
            4, "0,0,0 0,1,0 1,0,0 1,1,0 2,0,0 2,1,0 3,0,0 3,1,0", "0,0,0 3,1,0")]
        [InlineData("VARIABLES = \"X\", \"Y\", \"T\", \"P\"\nZONE N=4, E=2, F=FEPOINT, ET=TRIANGLE\n0 0 0 0\n2 1 1 0\n1 2 2 0\n1 1 3 0\n1 2 4\n2 3 4\n",
            2, "0,0,0 1,1,0 1,2,0 2,1,0", "0,0,0 2,2,0")]
        [InlineData("VARIABLES = \"X\", \"Y\", \"Z\", \"T\"\nZONE N=4, E=1, F=FEBLOCK, ET=QUADRILATERAL\n0 1 1 0\n0 0 1 1\n2 2 2 2\n1 2 3 4\n1 2 3 4\n",
            2, "0,0,-2 0,1,-2 1,0,-2 1,1,-2", "0,0,-2 1,1,-2")]
        [InlineData("VARIABLES = \"X\", \"Y\", \"Z\", \"T\"\nZONE N=8, E=1, F=FEPOINT, ET=BRICK\n0 0 0 0\n1 0 0 1\n1 1 0 2\n0 1 0 3\n0 0 1 4\n1 0 1 5\n1 1 1 6\n0 1 1 7\n1 2 3 4 5 6 7 8\n",
            12, "0,0,-1 0,0,0 0,1,-1 0,1,0 1,0,-1 1,0,0 1,1,-1 1,1,0", "0,0,-1 1,1,0")]
        public void EachZoneKindGivesItsPointsFacesAndBounds(string content, int faces, string points, string bounds)
        {
            app.WithFile(App.Write(content), file =>
            {
                DrawCall mesh = App.LaterFrame(file).Single();
                Assert.Equal(faces, mesh.PrimitiveCount);
                // Distinct and ordinal sorting reduce the vertex buffer to its set of points,
                // since faces repeat shared corners.
                Assert.Equal(points, string.Join(" ", App.Vertices(mesh).Select(v => v.X + "," + v.Y + "," + v.Z).Distinct().OrderBy(p => p, System.StringComparer.Ordinal)));
                ScoOteRRenDereR renderer = App.Field<ScoOteRRenDereR>(file, "ScoOteR");
                Assert.Equal(bounds, string.Join(",", renderer.MinValue.data.Take(3)) + " " + string.Join(",", renderer.MaxValue.data.Take(3)));
            });
        }

        [Fact]
        public void OpeningAFilePlacesTheLightsAtTheCornersOfItsBounds()
        {
            // The grid runs from X 0 to 3, Y 0 to 1 and Z 0 to 1, which the loader stores negated.
            app.WithFile(ContourTests.Grid(), file =>
            {
                // Light 0 sits at the maximum corner and light 1 at the minimum corner, in the
                // order SetUpLights places them.
                Assert.Equal(new Microsoft.DirectX.Vector3(3, 1, 0), App.DeviceOf(file).Lights[0].Position);
                Assert.Equal(new Microsoft.DirectX.Vector3(0, 0, -1), App.DeviceOf(file).Lights[1].Position);
            });
        }

        [Fact]
        public void ClosingAFileWindowStopsItsRenderingAndClosesItsPalette()
        {
            Form1 file = app.Open(App.Sample);
            Palet palet = app.PaletOf(file);
            app.Contours("Contour lines...", 2, 3);
            // A file opened into the same window replaces the first, its render loop and contours.
            app.On(() => file.OpenFile(App.Write(Square)));
            // The frame has one draw call of 2 triangles, the square's mesh, and the earlier
            // contours are gone.
            Assert.Equal(2, App.LaterFrame(file).Single().PrimitiveCount);
            app.Close(file);
            // Closing the window also closes its palette.
            Assert.DoesNotContain(palet, app.On(() => Application.OpenForms.Cast<Form>().ToList()));
            Device device = App.DeviceOf(file);
            // The first pause lets any frame already in progress finish; LastFrame staying the
            // same over the next 200 milliseconds shows that no further frame was drawn.
            System.Threading.Thread.Sleep(100);
            var last = device.LastFrame;
            System.Threading.Thread.Sleep(200);
            Assert.Same(last, device.LastFrame);
        }
    }
}
