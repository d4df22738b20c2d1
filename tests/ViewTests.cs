/*
 * Tests for the viewer's View menu, render options and camera keys, all run through one shared App
 * object. Each test opens a file with app.WithFile and drives the form through menu clicks,
 * render-option toggles or key presses. It then waits for App.LaterFrame and checks the captured
 * draw calls (fill mode, primitive type and count, vertex colours, normals) or the device's world
 * transform and shade mode. ColourBy and Press are shared helpers for those steps.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace PelvaFen.Tests
{
    /// <summary>
    /// The View menu (Colour by, Wireframe, Invert normals, Render options) and the camera keys.
    /// </summary>
    [Collection("App")]
    public class ViewTests
    {
        /// <summary>
        /// Shared App object, received through the constructor and used by every test.
        /// </summary>
        readonly App app;

        public ViewTests(App app)
        {
            this.app = app;
        }

        /// <summary>
        /// Colours the file by the variable and checks every mesh vertex against the palette.
        /// </summary>
        void ColourBy(string content, string variable, System.Func<CustomVertex.PositionNormalColored, double> value, double min, double max)
        {
            // Null content opens App.Sample; any other text is first written to a file with
            // App.Write.
            app.WithFile(content == null ? App.Sample : App.Write(content), file =>
            {
                app.Click("View", "Colour by", variable);
                // Labels are looked up by these exact names. min is formatted with seven decimals
                // and max with eight, so -6 must read "-6.0000000" and 6 must read "6.00000000".
                Assert.Equal(variable, app.Label(file, "Paramter"));
                Assert.Equal(min.ToString("0.0000000"), app.Label(file, "val1"));
                Assert.Equal(max.ToString("0.00000000"), app.Label(file, "val10"));
                // The frame must contain exactly one draw call, since Single throws otherwise.
                // Each vertex colour must equal the palette colour for value(v).
                foreach (CustomVertex.PositionNormalColored v in App.Vertices(App.LaterFrame(file).Single()))
                    Assert.Equal(ScoOteRColorPalet.GetColor(value(v)), v.Color);
            });
        }

        [Fact]
        public void ColourByAVariableWritesPaletteColoursIntoTheMesh()
        {
            // The sample's P is X + Y + Z, and the loader stores Z negated.
            ColourBy(null, "P", v => v.X + v.Y - v.Z, -6, 6);
        }

        [Fact]
        public void A2DBlockZoneReadsItsLastVariable()
        {
            // The BLOCK data lists one variable per line: X = 0 1 0 1, Y = 0 0 1 1, P = 5 6 7 8.
            // That gives P = 5 + X + 2Y over the range 5 to 8.
            ColourBy("VARIABLES = \"X\", \"Y\", \"T\", \"P\"\nZONE I=2, J=2, F=BLOCK\n0 1 0 1\n0 0 1 1\n0 1 2 3\n5 6 7 8\n", "P", v => 5 + v.X + 2 * v.Y, 5, 8);
        }

        [Fact]
        public void ColourByYCoversTheWholeRangeOfUnstructuredData()
        {
            // No single point holds both the largest X and the largest Y.
            ColourBy("VARIABLES = \"X\", \"Y\", \"T\", \"P\"\nZONE N=3, E=1, F=FEPOINT, ET=TRIANGLE\n0 0 0 0\n2 1 1 0\n1 2 2 0\n1 2 3\n", "Y", v => v.Y, 0, 2);
        }

        [Fact]
        public void WireframeTogglesTheMeshButNotTheContours()
        {
            app.WithFile(App.Write(FileTests.Square), file =>
            {
                // Contour lines from 1 to 3 add a second draw call. The mesh (frame[0]) starts as
                // wireframe and the contours (frame[1]) are solid.
                app.Contours("Contour lines...", 1, 3);
                DrawCall[] frame = App.LaterFrame(file).ToArray();
                Assert.Equal(FillMode.WireFrame, frame[0].FillMode);
                Assert.Equal(FillMode.Solid, frame[1].FillMode);
                // The first toggle makes the mesh solid and the second restores wireframe. The
                // contour draw is not checked again.
                app.Click("View", "Wireframe");
                frame = App.LaterFrame(file).ToArray();
                Assert.Equal(FillMode.Solid, frame[0].FillMode);
                app.Click("View", "Wireframe");
                Assert.Equal(FillMode.WireFrame, App.LaterFrame(file)[0].FillMode);
            });
        }

        void Press(Form1 file, Keys key)
        {
            // OnKeyDown is protected on Control, so reflection calls it with a KeyEventArgs for
            // the key, inside app.On.
            app.On(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(file, new object[] { new KeyEventArgs(key) }));
        }

        [Fact]
        public void InvertNormalsFlipsTheMeshNormalsFromTheMenuAndKeyC()
        {
            app.WithFile(App.Sample, file =>
            {
                // The mesh draw is captured once and its vertices are read again after each
                // action. The change is therefore expected in the same vertex data.
                DrawCall mesh = App.LaterFrame(file).Single();
                float[] normals = App.Vertices(mesh).SelectMany(v => new[] { v.Nx, v.Ny, v.Nz }).ToArray();
                // At least one normal must be nonzero; otherwise the negation check below would
                // pass trivially.
                Assert.Contains(normals, n => n != 0);
                app.Click("View", "Invert normals");
                Assert.Equal(normals.Select(n => -n), App.Vertices(mesh).SelectMany(v => new[] { v.Nx, v.Ny, v.Nz }));
                // Key C inverts the normals again, which brings back the original values.
                Press(file, Keys.C);
                Assert.Equal(normals, App.Vertices(mesh).SelectMany(v => new[] { v.Nx, v.Ny, v.Nz }));
            });
        }

        [Fact]
        public void ACameraKeyMovesTheWorldOnALaterFrame()
        {
            app.WithFile(App.Sample, file =>
            {
                // A frame is drawn first so the world transform is read after rendering.
                App.LaterFrame(file);
                Assert.Equal(Matrix.Identity, App.DeviceOf(file).Transform.World);
                Press(file, Keys.W);
                App.LaterFrame(file);
                // W is expected to shift the world by 0.1 along Z.
                Assert.Equal(Matrix.Translation(new Vector3(0, 0, 0.1f)), App.DeviceOf(file).Transform.World);
            });
        }

        [Fact]
        public void UntickingARenderOptionRemovesItsDraw()
        {
            app.WithFile(App.Write(FileTests.Square), file =>
            {
                app.Contours("Contour lines...", 1, 3);
                // LineList draw calls are the contour lines.
                Assert.Contains(App.LaterFrame(file), d => d.PrimitiveType == PrimitiveType.LineList);
                app.RenderOption("ContourLine", false);
                Assert.DoesNotContain(App.LaterFrame(file), d => d.PrimitiveType == PrimitiveType.LineList);
            });
        }

        [Fact]
        public void TetrahardonationShowsTheCellsOnceAnISOSurfaceIsMade()
        {
            app.WithFile(ContourTests.Grid(), file =>
            {
                // The option is switched on before the iso surface exists.
                app.RenderOption("Tetrahardonation", true);
                app.Contours("ISO surface...", 1, 3);
                // Three cells of 12 tetrahedra, 4 triangles each.
                Assert.Contains(App.LaterFrame(file), d => d.PrimitiveCount == 3 * 12 * 4);
            });
        }

        [Fact]
        public void SmoothnessSwitchesBetweenSmoothAndFlatShading()
        {
            app.WithFile(App.Sample, file =>
            {
                app.RenderOption("Smoothness", true);
                // A later frame is awaited so the device's shade mode reflects the option.
                App.LaterFrame(file);
                Assert.Equal(ShadeMode.Gouraud, App.DeviceOf(file).RenderState.ShadeMode);
                app.RenderOption("Smoothness", false);
                App.LaterFrame(file);
                Assert.Equal(ShadeMode.Flat, App.DeviceOf(file).RenderState.ShadeMode);
            });
        }
    }
}
