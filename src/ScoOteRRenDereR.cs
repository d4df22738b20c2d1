/*
 * Turns the geometry held by its parser base class into Direct3D vertex buffers and draws them
 * each frame. Once the file is loaded, PrepareForRendering builds the mesh buffer from Faces,
 * writing three separate vertices per face. Triangulate and Tetrahardonate rebuild two more
 * buffers from Facelets and Tetrahardons. Render draws whichever of the three buffers
 * Program.RenderList enables. Normal inversion and variable selection rewrite the mesh buffer in
 * place, using the same vertex order it was built with. Update and the keyboard handler drive a
 * first-person camera whose transform becomes the world matrix.
 */
using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using Microsoft.DirectX;

namespace PelvaFen
{
    /// <summary>
    /// Points, Edges, Faces, Facelets, Tetrahardons, Variables, MaxValue and MinValue are used here
    /// but not declared here; they come from the ScoOteRParser base class.
    /// </summary>
    class ScoOteRRenDereR : ScoOteRParser
    {
        /// <summary>
        /// Each of these three counts is the triangle count passed to DrawPrimitives for one
        /// buffer, so it must equal that buffer's vertex count divided by three.
        /// </summary>
        private int MeshTriangleCount = 0;
        private int TriangulationTriangleCount = 0;
        private int TetrahardonationTriangleCount = 0;
        ScoOteREngine Engine;
        VertexBuffer MeshVB;
        VertexBuffer TriangulationVB;
        VertexBuffer TetrahardonationVB;
        /// <summary>
        /// A scratch array shared by the buffer builders and updaters. Each of them sets it and
        /// then resets it to null before returning, so it holds nothing between calls.
        /// </summary>
        CustomVertex.PositionNormalColored[] verts = null;
        FirstPersonCamera camera;
        /// <summary>
        /// -1 means no variable is selected; UpdateVertexBufferColors then paints every vertex red.
        /// Any other value indexes each point's Data array.
        /// </summary>
        int SelectedVariable = -1;
        FillMode CurrentFillMode;
        /// <summary>
        /// The fill mode is only stored here and is not sent to the engine yet. Render applies
        /// CurrentFillMode at the start of every frame. Cull.None turns off backface culling, so
        /// triangles show from both sides whichever way their vertices wind.
        /// </summary>
        public ScoOteRRenDereR(ScoOteREngine engine)
            : base()
        {
            Engine = engine;
            camera = new FirstPersonCamera();
            Engine.SetLighting(true);
            Engine.SetCulling(Cull.None);
            CurrentFillMode = FillMode.WireFrame;
        }
        /// <summary>
        /// Components 0 to 2 of MaxValue and MinValue are read as x, y, z, so the light positions
        /// are only meaningful after Load has filled those bounds.
        /// </summary>
        public void SetSpecialLighting()
        {
            // The lights sit at the two corners of the data bounds.
            Engine.SetUpLights(LightType.Point, new Vector3((float)MaxValue.data[0], (float)MaxValue.data[1], (float)MaxValue.data[2]), new Vector3((float)MinValue.data[0], (float)MinValue.data[1], (float)MinValue.data[2]));
        }
        /// <summary>
        /// The engine is updated at once, but Render also re-applies CurrentFillMode each frame, so
        /// the stored value is what counts.
        /// </summary>
        public void ToggleFillMode()
        {
            if (CurrentFillMode == FillMode.WireFrame)
                CurrentFillMode = FillMode.Solid;
            else
                CurrentFillMode = FillMode.WireFrame;
            Engine.SetFillMode(CurrentFillMode);
        }
        /// <summary>
        /// Must run after a successful Load, because the mesh buffer is sized and filled from
        /// Faces. It must also run before the first Render, which draws MeshVB without checking it.
        /// </summary>
        public void PrepareForRendering()
        {
            SetVertexBuffer();
        }
        /// <summary>
        /// Only the mesh buffer gets the new normals from Points. The triangulation and tetrahedron
        /// buffers keep the normals they were built with.
        /// </summary>
        public void InvertNormals()
        {
            InverseNormals();
            UpdateVertexBufferNormals();
        }
        /// <summary>
        /// Vertex order must match SetVertexBuffer exactly: face i owns slots 3i, 3i+1 and 3i+2,
        /// which hold the first point of Edge1, the second point of Edge2 and the first point of
        /// Edge3. Only the normals are rewritten; positions and colors are left as they are.
        /// </summary>
        void UpdateVertexBufferNormals()
        {
            // Lock(0, 0) locks the whole buffer and returns it as an array of Faces.Count * 3
            // vertices. It must be released by Unlock before the device draws from it again.
            verts = (CustomVertex.PositionNormalColored[])MeshVB.Lock(0, 0);
            int counter = 0;
            for (int i = 0; i < Faces.Count; i++)
            {
                verts[counter].Nx = Points[Edges[Faces[i].Edge1Index].Point1Index].NormalX;
                verts[counter].Ny = Points[Edges[Faces[i].Edge1Index].Point1Index].NormalY;
                verts[counter].Nz = Points[Edges[Faces[i].Edge1Index].Point1Index].NormalZ;
                counter++;
                verts[counter].Nx = Points[Edges[Faces[i].Edge2Index].Point2Index].NormalX;
                verts[counter].Ny = Points[Edges[Faces[i].Edge2Index].Point2Index].NormalY;
                verts[counter].Nz = Points[Edges[Faces[i].Edge2Index].Point2Index].NormalZ;
                counter++;
                verts[counter].Nx = Points[Edges[Faces[i].Edge3Index].Point1Index].NormalX;
                verts[counter].Ny = Points[Edges[Faces[i].Edge3Index].Point1Index].NormalY;
                verts[counter].Nz = Points[Edges[Faces[i].Edge3Index].Point1Index].NormalZ;
                counter++;
            }
            MeshVB.Unlock();
            verts = null;
        }
        /// <summary>
        /// Uses the same three-slots-per-face order as SetVertexBuffer. Each vertex color is looked
        /// up from the palette using the point's value for the selected variable. The palette's
        /// bounds are expected to be set for that variable beforehand, as Form1.SetColorVariable
        /// does before assigning it.
        /// </summary>
        void UpdateVertexBufferColors()
        {
            verts = (CustomVertex.PositionNormalColored[])MeshVB.Lock(0, 0);
            int counter = 0;
            for (int i = 0; i < Faces.Count; i++)
            {
                // With no variable selected (-1), Data is not indexed and red is used instead.
                if (SelectedVariable != -1)
                    verts[counter].Color = ScoOteRColorPalet.GetColor(Points[Edges[Faces[i].Edge1Index].Point1Index].Data[SelectedVariable]);
                else
                    verts[counter].Color = System.Drawing.Color.Red.ToArgb();
                counter++;
                if (SelectedVariable != -1)
                    verts[counter].Color = ScoOteRColorPalet.GetColor(Points[Edges[Faces[i].Edge2Index].Point2Index].Data[SelectedVariable]);
                else
                    verts[counter].Color = System.Drawing.Color.Red.ToArgb();
                counter++;
                if (SelectedVariable != -1)
                    verts[counter].Color = ScoOteRColorPalet.GetColor(Points[Edges[Faces[i].Edge3Index].Point1Index].Data[SelectedVariable]);
                else
                    verts[counter].Color = System.Drawing.Color.Red.ToArgb();
                counter++;
            }
            MeshVB.Unlock();
            verts = null;
        }
        void SetVertexBuffer()
        {
            // Each face gets three vertices of its own, with no index buffer, so a point shared by
            // several faces is written once per face. For example, 100 faces give 300 vertices and
            // 100 triangles.
            MeshVB = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), Faces.Count * 3, Engine.CurrentDevice, Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Managed);
            verts = new CustomVertex.PositionNormalColored[Faces.Count * 3];
            MeshTriangleCount = Faces.Count;
            int counter = 0;
            for (int i = 0; i < Faces.Count; i++)
            {
                // The three corners of a face are the first point of Edge1, the second point of
                // Edge2 and the first point of Edge3. The same choice is repeated in both
                // updaters.
                verts[counter].X = (float)Points[Edges[Faces[i].Edge1Index].Point1Index].Data[0];
                verts[counter].Y = (float)Points[Edges[Faces[i].Edge1Index].Point1Index].Data[1];
                verts[counter].Z = (float)Points[Edges[Faces[i].Edge1Index].Point1Index].Data[2];
                verts[counter].Nx = Points[Edges[Faces[i].Edge1Index].Point1Index].NormalX;
                verts[counter].Ny = Points[Edges[Faces[i].Edge1Index].Point1Index].NormalY;
                verts[counter].Nz = Points[Edges[Faces[i].Edge1Index].Point1Index].NormalZ;
                // Gray is the starting color; it stays until SetSelectedVariable recolors the
                // mesh.
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Edges[Faces[i].Edge2Index].Point2Index].Data[0];
                verts[counter].Y = (float)Points[Edges[Faces[i].Edge2Index].Point2Index].Data[1];
                verts[counter].Z = (float)Points[Edges[Faces[i].Edge2Index].Point2Index].Data[2];
                verts[counter].Nx = Points[Edges[Faces[i].Edge2Index].Point2Index].NormalX;
                verts[counter].Ny = Points[Edges[Faces[i].Edge2Index].Point2Index].NormalY;
                verts[counter].Nz = Points[Edges[Faces[i].Edge2Index].Point2Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Edges[Faces[i].Edge3Index].Point1Index].Data[0];
                verts[counter].Y = (float)Points[Edges[Faces[i].Edge3Index].Point1Index].Data[1];
                verts[counter].Z = (float)Points[Edges[Faces[i].Edge3Index].Point1Index].Data[2];
                verts[counter].Nx = Points[Edges[Faces[i].Edge3Index].Point1Index].NormalX;
                verts[counter].Ny = Points[Edges[Faces[i].Edge3Index].Point1Index].NormalY;
                verts[counter].Nz = Points[Edges[Faces[i].Edge3Index].Point1Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
            }
            // SetData copies the whole array into the buffer from offset 0. Afterwards the array
            // is no longer needed, so verts is cleared.
            MeshVB.SetData(verts, 0, 0);
            verts = null;
        }
        /// <summary>
        /// Each facelet names its three point indices directly, with no lookup through edges. A new
        /// buffer replaces the old one each time Triangulate runs.
        /// </summary>
        void SetTriangulatedVertexBuffer()
        {
            TriangulationVB = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), Facelets.Count * 3, Engine.CurrentDevice, Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Managed);
            verts = new CustomVertex.PositionNormalColored[Facelets.Count * 3];
            TriangulationTriangleCount = Facelets.Count;
            int counter = 0;
            for (int i = 0; i < Facelets.Count; i++)
            {
                verts[counter].X = (float)Points[Facelets[i].Vertex1Index].Data[0];
                verts[counter].Y = (float)Points[Facelets[i].Vertex1Index].Data[1];
                verts[counter].Z = (float)Points[Facelets[i].Vertex1Index].Data[2];
                verts[counter].Nx = Points[Facelets[i].Vertex1Index].NormalX;
                verts[counter].Ny = Points[Facelets[i].Vertex1Index].NormalY;
                verts[counter].Nz = Points[Facelets[i].Vertex1Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Facelets[i].Vertex2Index].Data[0];
                verts[counter].Y = (float)Points[Facelets[i].Vertex2Index].Data[1];
                verts[counter].Z = (float)Points[Facelets[i].Vertex2Index].Data[2];
                verts[counter].Nx = Points[Facelets[i].Vertex2Index].NormalX;
                verts[counter].Ny = Points[Facelets[i].Vertex2Index].NormalY;
                verts[counter].Nz = Points[Facelets[i].Vertex2Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Facelets[i].Vertex3Index].Data[0];
                verts[counter].Y = (float)Points[Facelets[i].Vertex3Index].Data[1];
                verts[counter].Z = (float)Points[Facelets[i].Vertex3Index].Data[2];
                verts[counter].Nx = Points[Facelets[i].Vertex3Index].NormalX;
                verts[counter].Ny = Points[Facelets[i].Vertex3Index].NormalY;
                verts[counter].Nz = Points[Facelets[i].Vertex3Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
            }
            TriangulationVB.SetData(verts, 0, 0);
            verts = null;
        }
        void SetTetrahardonatedVertexBuffer()
        {
            // Every tetrahedron becomes all four of its faces, each with three vertices: 12
            // vertices and 4 triangles. For example, 10 tetrahedra give 120 vertices and 40
            // triangles.
            TetrahardonationVB = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), Tetrahardons.Count * 12, Engine.CurrentDevice, Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Managed);
            verts = new CustomVertex.PositionNormalColored[Tetrahardons.Count * 12];
            TetrahardonationTriangleCount = Tetrahardons.Count * 4;
            int counter = 0;
            for (int i = 0; i < Tetrahardons.Count; i++)
            {
                // First face: corners 1, 2, 3.
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex1Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex1Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex1Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex1Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex1Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex1Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex2Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex2Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex2Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex2Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex2Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex2Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex3Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex3Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex3Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex3Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex3Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex3Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;

                // Second face: corners 1, 2, 4.
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex1Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex1Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex1Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex1Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex1Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex1Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex2Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex2Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex2Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex2Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex2Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex2Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex4Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex4Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex4Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex4Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex4Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex4Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;

                // Third face: corners 1, 3, 4.
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex1Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex1Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex1Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex1Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex1Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex1Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex3Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex3Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex3Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex3Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex3Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex3Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex4Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex4Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex4Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex4Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex4Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex4Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;

                // Fourth face: corners 3, 2, 4. Together with the three above it covers every face
                // of the tetrahedron. Culling is off, so winding does not hide any of them.
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex3Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex3Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex3Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex3Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex3Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex3Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex2Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex2Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex2Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex2Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex2Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex2Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
                verts[counter].X = (float)Points[Tetrahardons[i].Vertex4Index].Data[0];
                verts[counter].Y = (float)Points[Tetrahardons[i].Vertex4Index].Data[1];
                verts[counter].Z = (float)Points[Tetrahardons[i].Vertex4Index].Data[2];
                verts[counter].Nx = Points[Tetrahardons[i].Vertex4Index].NormalX;
                verts[counter].Ny = Points[Tetrahardons[i].Vertex4Index].NormalY;
                verts[counter].Nz = Points[Tetrahardons[i].Vertex4Index].NormalZ;
                verts[counter].Color = System.Drawing.Color.Gray.ToArgb();
                counter++;
            }
            TetrahardonationVB.SetData(verts, 0, 0);
            verts = null;
        }
        void SetIndexBuffer()
        { 
        }
        /// <summary>
        /// The base class fills Facelets first; only after that can the buffer be sized from
        /// Facelets.Count.
        /// </summary>
        public override void Triangulate()
        {
            base.Triangulate();
            SetTriangulatedVertexBuffer();
        }
        /// <summary>
        /// The tetrahedron buffer is built from Tetrahardons after the base class fills them.
        /// </summary>
        public override void Tetrahardonate()
        {
            base.Tetrahardonate();
            SetTetrahardonatedVertexBuffer();
        }
        /// <summary>
        /// Each of the three views is switched on and off by its own entry in Program.RenderList,
        /// read and unboxed as a bool every frame. All three buffers share one vertex format and
        /// are drawn as plain triangle lists.
        /// </summary>
        public void Render()
        {
            // The mesh is drawn without a null check, so PrepareForRendering must run before the
            // first Render call. The mesh views are drawn in the current fill mode.
            Engine.SetFillMode(CurrentFillMode);
            if ((bool)Program.RenderList["Mesh"])
            {
                Engine.CurrentDevice.SetStreamSource(0, MeshVB, 0);
                Engine.CurrentDevice.VertexFormat = CustomVertex.PositionNormalColored.Format;
                Engine.CurrentDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, MeshTriangleCount);
            }
            // TriangulationVB and TetrahardonationVB only exist after Triangulate or
            // Tetrahardonate has run, hence the null checks. MeshVB has no such check.
            if ((bool)Program.RenderList["Triangulation"] && TriangulationVB != null)
            {
                Engine.CurrentDevice.SetStreamSource(0, TriangulationVB, 0);
                Engine.CurrentDevice.VertexFormat = CustomVertex.PositionNormalColored.Format;
                Engine.CurrentDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, TriangulationTriangleCount);
            }
            if ((bool)Program.RenderList["Tetrahardonation"] && TetrahardonationVB != null)
            {
                Engine.CurrentDevice.SetStreamSource(0, TetrahardonationVB, 0);
                Engine.CurrentDevice.VertexFormat = CustomVertex.PositionNormalColored.Format;
                Engine.CurrentDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, TetrahardonationTriangleCount);
            }
        }
        /// <summary>
        /// Runs only the camera's OnNewFrame step, without FrameMove and without setting the world
        /// matrix.
        /// </summary>
        public void ResetInput()
        {
            camera.OnNewFrame();
        }
        /// <summary>
        /// Each call handles one key and moves or turns the camera by a fixed 0.1 step. Holding a
        /// key therefore moves the camera once per KeyDown event, not once per frame. Keys other
        /// than the nine listed are ignored. C rewrites the mesh normals, and Form1 calls this
        /// while holding the Engine lock.
        /// </summary>
        public void ReadKeyBoardInput(Keys key)
        {
            if (key == Keys.W) camera.MoveForwardBackward(0.1f);
            if (key == Keys.S) camera.MoveForwardBackward(-0.1f);
            if (key == Keys.A) camera.StrafeLeftRight(-0.1f);
            if (key == Keys.D) camera.StrafeLeftRight(0.1f);
            if (key == Keys.Q) camera.LookUpDown(0.1f);
            if (key == Keys.Z) camera.LookUpDown(-0.1f);
            if (key == Keys.E) camera.RotateLeftRight(0.1f);
            if (key == Keys.X) camera.RotateLeftRight(-0.1f);
            if (key == Keys.C) InvertNormals();
        }
        /// <summary>
        /// Called once per render-loop pass before Render, outside the Engine lock. FrameMove runs
        /// before OnNewFrame, and the camera's transform is then set as the world matrix, so moving
        /// the camera moves the world.
        /// </summary>
        public void Update()
        {
            camera.FrameMove();
            camera.OnNewFrame();
            Engine.SetWorldMatrix(camera.m_transform);
        }
        /// <summary>
        /// Returns the base class's Variables list itself, so a caller that changes it changes the
        /// renderer's list.
        /// </summary>
        public List<string> GetVariables { get { return Variables; } }
        /// <summary>
        /// A set-only property: assigning it rewrites the color of every mesh vertex at once. The
        /// value must be -1 or a valid index into each point's Data.
        /// </summary>
        public int SetSelectedVariable { set { SelectedVariable = value; UpdateVertexBufferColors(); } }
    }
}
