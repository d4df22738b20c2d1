/*
 * Builds a marching-cubes isosurface where the chosen variable equals Value over the parent's
 * cubes. For each cube, CreateSurface classifies the eight corners against Value into a case
 * number. It then looks up the crossed edges in the parent's EdgeTable and TriTable. For each
 * listed triangle it interpolates three new points along those edges and gives all three the
 * triangle's flat normal. Points are not shared between triangles, so the inherited
 * SetVertexBuffer draws them as a plain triangle list.
 */
using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;


namespace PelvaFen
{
    class MarchingCubes:ISOsurface
    {

        public MarchingCubes(ContourManager parent, double value, int color) : base(parent, value,color) { }

        public override bool CreateSurface()
        {
            // Bit k is set when corner k+1 lies below Value: if only Vertex1 and Vertex3 are
            // below, the case is 1 | 4 = 5.
            uint CaseIndex;
            int p1,p2,p3;
            foreach (MarchedCube c in Parent.Cubes)
            {
                CaseIndex = 0;
                if (Parent.Points[c.Vertex1].Data[Parent.VariableIndex] < Value) CaseIndex |= 1;
                if (Parent.Points[c.Vertex2].Data[Parent.VariableIndex] < Value) CaseIndex |= 2;
                if (Parent.Points[c.Vertex3].Data[Parent.VariableIndex] < Value) CaseIndex |= 4;
                if (Parent.Points[c.Vertex4].Data[Parent.VariableIndex] < Value) CaseIndex |= 8;
                if (Parent.Points[c.Vertex5].Data[Parent.VariableIndex] < Value) CaseIndex |= 16;
                if (Parent.Points[c.Vertex6].Data[Parent.VariableIndex] < Value) CaseIndex |= 32;
                if (Parent.Points[c.Vertex7].Data[Parent.VariableIndex] < Value) CaseIndex |= 64;
                if (Parent.Points[c.Vertex8].Data[Parent.VariableIndex] < Value) CaseIndex |= 128;

            
                // A zero entry means no edge is crossed, as when all eight corners lie on the same
                // side of Value.
                if (Parent.EdgeTable[CaseIndex] != 0)
                {
                    // Each row lists edge numbers, three per triangle, and ends with -1, which
                    // stops the loop.
                    for (int z=0;Parent.TriTable[CaseIndex, z] != -1; z+=3)
                    {
                        p1=CreatePoint(Parent.TriTable[CaseIndex, z], Value, c);
                        p2 = CreatePoint(Parent.TriTable[CaseIndex, z+1], Value, c);
                        p3 = CreatePoint(Parent.TriTable[CaseIndex, z+2], Value, c);
                        CreateFaceNormals(p1,p2,p3);
                    }
                }

            }

            return this.SetVertexBuffer();
        }
        
        /// <summary>
        /// Returns the index of the appended point so CreateFaceNormals can reach it. With end
        /// values 1 and 5 and Value 4, t is 0.75 and the point lies three quarters of the way from
        /// the lower-valued end.
        /// </summary>
        private int CreatePoint(int EdgeNum, double Value,MarchedCube c)
        {
           int[] Verts=GetVerts(EdgeNum,c);
           double diff = Parent.Points[Verts[1]].Data[Parent.VariableIndex] - Parent.Points[Verts[0]].Data[Parent.VariableIndex];
           double t = 0.0;
           if (diff != 0.0)
               t = (Value - Parent.Points[Verts[0]].Data[Parent.VariableIndex]) / diff;
           Point p=new Point(13);

           double diffX = Parent.Points[Verts[1]].Data[0] - Parent.Points[Verts[0]].Data[0];
           double diffY = Parent.Points[Verts[1]].Data[1] - Parent.Points[Verts[0]].Data[1];
           double diffZ = Parent.Points[Verts[1]].Data[2] - Parent.Points[Verts[0]].Data[2];
           
           p.Data.Add(Parent.Points[Verts[0]].Data[0] + t * diffX);
           p.Data.Add(Parent.Points[Verts[0]].Data[1] + t * diffY);
           p.Data.Add(Parent.Points[Verts[0]].Data[2] + t * diffZ);
           points.Add(p);

            return points.Count-1;
        }

        /// <summary>
        /// Edges 0 to 3 join Vertex1 to Vertex4 in a ring, and edges 4 to 7 do the same for Vertex5
        /// to Vertex8. Edges 8 to 11 join each of the first four corners to its counterpart among
        /// the last four.
        /// </summary>
        private int[] GetVerts(int EdgeNum,MarchedCube c)
        {
            int[] res =new int[2];
            double[] val = new double[2];
            switch (EdgeNum)
            {
                case 0: res[0] = c.Vertex1; res[1] = c.Vertex2;
                    break;
                case 1: res[0] = c.Vertex2; res[1] = c.Vertex3;
                    break;
                case 2: res[0] = c.Vertex3; res[1] = c.Vertex4;
                    break;
                case 3: res[0] = c.Vertex4; res[1] = c.Vertex1;
                    break;
                case 4: res[0] = c.Vertex5; res[1] = c.Vertex6;
                    break;
                case 5: res[0] = c.Vertex6; res[1] = c.Vertex7;
                    break;
                case 6: res[0] = c.Vertex7; res[1] = c.Vertex8;
                    break;
                case 7: res[0] = c.Vertex8; res[1] = c.Vertex5;
                    break;
                case 8: res[0] = c.Vertex1; res[1] = c.Vertex5;
                    break;
                case 9: res[0] = c.Vertex6; res[1] = c.Vertex2;
                    break;
                case 10: res[0] = c.Vertex7; res[1] = c.Vertex3;
                    break;
                case 11: res[0] = c.Vertex8; res[1] = c.Vertex4;
                    break;
            }
            val[0] = Parent.Points[res[0]].Data[Parent.VariableIndex];
            val[1] = Parent.Points[res[1]].Data[Parent.VariableIndex];
            // Sorting the corner indices by their values puts the lower-valued end first, so an
            // edge is interpolated from the same end whichever order the switch lists it.
            Array.Sort(val, res);
            return res;
        }

        private void CreateFaceNormals(int P1,int P2,int P3)
        {
            Point p1 = points[P1];
            Point p2 = points[P2];
            Point p3 = points[P3];
            Vector3 U = new Vector3((float)(p2.Data[0] - p1.Data[0]), (float)(p2.Data[1] - p1.Data[1]), (float)(p2.Data[2] - p1.Data[2]));
            Vector3 V = new Vector3((float)(p3.Data[0] - p1.Data[0]), (float)(p3.Data[1] - p1.Data[1]), (float)(p3.Data[2] - p1.Data[2]));
            // V × U, not U × V, fixes which side of the triangle the normal faces.
            U = Vector3.Cross(V, U);
            U.Normalize();
            p3.NormalX =p2.NormalX=p1.NormalX = U.X;
            p3.NormalY=p2.NormalY=p1.NormalY = U.Y;
            p3.NormalZ=p2.NormalZ=p1.NormalZ = U.Z;
            // Writing the copies back makes the new normals stick if Point is a value type.
            points[P1] = p1;
            points[P2] = p2;
            points[P3] = p3;
        }
 
    }
}
