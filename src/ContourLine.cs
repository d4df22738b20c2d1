/*
 * Builds one contour line where a scalar variable equals Value across the parent's triangulated
 * faces, and draws it as a Direct3D line list. CreateLine walks every face of the ContourManager.
 * For each edge whose endpoint values bracket Value, it interpolates a crossing point into points.
 * SetVertexBuffer then copies those points into a write-only vertex buffer coloured with Color.
 * Render reads both VB and Verts, so it relies on SetVertexBuffer having returned true.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;


namespace PelvaFen
{
    class ContourLine
    {
        ContourManager Parent;
        /// <summary>
        /// Colour value written unchanged into every vertex; a change takes effect only at the next
        /// SetVertexBuffer.
        /// </summary>
        public int Color;

        public double Value;
        VertexBuffer VB;
        CustomVertex.PositionNormalColored[] Verts;
        /// <summary>
        /// Crossing points collected by CreateLine, two for each face the line passes through, so
        /// consecutive pairs form the segments.
        /// </summary>
        List<Point> points;

        public ContourLine(ContourManager parent, int color, double value)
        {
            Parent = parent;
            Color = color;
            Value = value;
            points = new List<Point>();

        }

        public bool CreateLine()
        {
            foreach (TriangulatedPolygon f in Parent.Faces)
            {
               
                // Each edge is tested on a half-open range, so a vertex exactly equal to Value
                // counts for one of its two edges only and a face adds none or two points.
                if (ValueWithIn(Parent.Points[f.Vertex1Index].Data[Parent.VariableIndex],
                    Parent.Points[f.Vertex2Index].Data[Parent.VariableIndex]))
                    this.GetContourPoint(f.Vertex1Index, f.Vertex2Index
                        );

                if (ValueWithIn(Parent.Points[f.Vertex2Index].Data[Parent.VariableIndex],
                    Parent.Points[f.Vertex3Index].Data[Parent.VariableIndex]))
                    this.GetContourPoint(f.Vertex2Index, f.Vertex3Index
                        );

                if (ValueWithIn(Parent.Points[f.Vertex3Index].Data[Parent.VariableIndex],
                    Parent.Points[f.Vertex1Index].Data[Parent.VariableIndex]))
                    this.GetContourPoint(f.Vertex3Index, f.Vertex1Index);

            }

            // Returns false, leaving VB and Verts unset, when no face crossed Value.
            return this.SetVertexBuffer();
        }

        /// <summary>
        /// Interpolates linearly from Vertex1 towards Vertex2: with values 2 and 6 and Value 3, t
        /// is 0.25 and the point lies a quarter of the way from Vertex1. CreateLine calls this only
        /// for edges whose two values differ, so the guard that leaves t at 0 is not reached from
        /// there.
        /// </summary>
        private void GetContourPoint(int Vertex1, int Vertex2)
        {
            double diff = Parent.Points[Vertex2].Data[Parent.VariableIndex] -
                Parent.Points[Vertex1].Data[Parent.VariableIndex];
            double t = 0.0;
            if (diff != 0.0)
                t = (Value - Parent.Points[Vertex1].Data[Parent.VariableIndex]) / diff;
            Point p = new Point(13);

            // Data[0], Data[1] and Data[2] hold x, y and z, as SetVertexBuffer reads them.
            double diffX = Parent.Points[Vertex2].Data[0] - Parent.Points[Vertex1].Data[0];
            double diffY = Parent.Points[Vertex2].Data[1] - Parent.Points[Vertex1].Data[1];
            double diffZ = Parent.Points[Vertex2].Data[2] - Parent.Points[Vertex1].Data[2];

            p.Data.Add(Parent.Points[Vertex1].Data[0] + t * diffX);
            p.Data.Add(Parent.Points[Vertex1].Data[1] + t * diffY);
            p.Data.Add(Parent.Points[Vertex1].Data[2] + t * diffZ);
            // The normal is copied from Vertex1, not interpolated between the two ends.
            p.NormalX = Parent.Points[Vertex1].NormalX;
            p.NormalY = Parent.Points[Vertex1].NormalY;
            p.NormalZ = Parent.Points[Vertex1].NormalZ;
            points.Add(p);
        }

        private bool ValueWithIn(double Val1,double Val2)
        {
            // Both orderings are tested, so the edge direction does not matter. The upper end is
            // excluded.
            return (Value >= Val1 && Value < Val2)||(Value>=Val2&&Value<Val1);
        }

        /// <summary>
        /// заполняем VB и Verts
        /// </summary>
        public bool SetVertexBuffer()
        {
            if (points.Count == 0) return false;

            VB = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), points.Count,
                    Parent.Engine.CurrentDevice, Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Managed);
            // Verts is kept after upload because Render takes the segment count from its length.
            Verts = new CustomVertex.PositionNormalColored[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                Verts[i] = new CustomVertex.PositionNormalColored();
                Verts[i].X = (float)points[i].Data[0];
                Verts[i].Y = (float)points[i].Data[1];
                Verts[i].Z = (float)points[i].Data[2];
                Verts[i].Nx = points[i].NormalX;
                Verts[i].Ny = points[i].NormalY;
                Verts[i].Nz = points[i].NormalZ;
                Verts[i].Color = Color;
            }
            VB.SetData(Verts, 0, LockFlags.None);
            
            return true;
        }

        public void Render()
        {
            Parent.Engine.CurrentDevice.SetStreamSource(0, VB, 0);
            Parent.Engine.CurrentDevice.VertexFormat = CustomVertex.PositionNormalColored.Format;
            // Each pair of consecutive vertices is one segment, so 6 vertices give 3 lines.
            Parent.Engine.CurrentDevice.DrawPrimitives(PrimitiveType.LineList, 0, Verts.Length / 2);

        }

    }
}
