/*
 * Base for isosurface builders. A subclass's CreateSurface fills points with triangle corners,
 * three per triangle, and calls SetVertexBuffer. That method uploads the corners with Color to a
 * managed, write-only Direct3D buffer. After upload the CPU-side lists are dropped, and only VB
 * and TriangleCount remain for Render to draw a triangle list.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace PelvaFen
{
    class ISOsurface
    {
        protected ContourManager Parent;
        protected VertexBuffer VB;
        protected CustomVertex.PositionNormalColored[] Verts;
        protected List<Point> points;
        protected int TriangleCount;
      
        public int Color;
        public double Value;

        public ISOsurface(ContourManager parent, double value, int color)
        {
            Parent = parent;
            Value = value;
            Color = color;
            points = new List<Point>();
        }

        /// <summary>
        /// The base builds nothing and reports no surface.
        /// </summary>
        public virtual bool CreateSurface()
        {
            return false;
        }


        /// <summary>
        /// заполняем VB и Verts
        /// </summary>
        public bool SetVertexBuffer()
        {
            if (points.Count == 0) return false;

            VB = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), points.Count,
                    Parent.Engine.CurrentDevice, Usage.WriteOnly, CustomVertex.PositionNormalColored.Format, Pool.Managed);
            Verts = new CustomVertex.PositionNormalColored[points.Count];
            // Integer division drops trailing corners that do not make a full triangle: 7 points
            // give 2 triangles.
            TriangleCount = points.Count / 3;
            for (int i = 0; i < points.Count; i++)
            {
                Verts[i] = new CustomVertex.PositionNormalColored();
                Verts[i].X = (float)points[i].Data[0];
                Verts[i].Y = (float)points[i].Data[1];
                Verts[i].Z = (float)points[i].Data[2];
                Verts[i].Nx = points[i].NormalX;
                Verts[i].Ny = points[i].NormalY;
                Verts[i].Nz = points[i].NormalZ;
                Verts[i].Color =Color;
            }
            VB.SetData(Verts, 0, LockFlags.None);
            // Clearing points and Verts frees the CPU copies, so a later build starts from an
            // empty list; Render depends only on VB and TriangleCount.
            points.Clear();
            Verts = null;

            return true;
        }

        public void Render()
        {
            Parent.Engine.CurrentDevice.SetStreamSource(0, VB, 0);
            Parent.Engine.CurrentDevice.VertexFormat = CustomVertex.PositionNormalColored.Format;
            Parent.Engine.CurrentDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, TriangleCount);

        }
    }


}
