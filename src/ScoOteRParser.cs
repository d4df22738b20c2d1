/*
 * Reads a text file made of an optional title, a VARIABLES line and ZONE blocks into linked lists
 * of points, edges, triangle faces, quad polygons and eight-corner cells, and can then split these
 * into triangles and tetrahedra for drawing. Load reads the header and passes each ZONE to
 * ReadStructuredZone or ReadFiniteElementZone. Those read point values through ReadPoints or
 * ReadBlock, then build faces through AddEdge and SetFaceNormals. The lists refer to each other by
 * index: a polygon names two faces, a face names three edges, an edge names two points, and cells
 * and facelets name points directly. Each zone's indices are therefore offset by the number of
 * points loaded before it. Triangulate and Tetrahardonate run on the loaded lists and append
 * centroid points to Points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PelvaFen
{
    class ScoOteRParser
    {
        /// <summary>
        /// Load gives these one slot per variable, plus one more when the file has no Z, so slot n
        /// bounds Data[n] of every loaded point. MaxValue starts at double.MinValue and MinValue at
        /// double.MaxValue, so the first real value replaces both.
        /// </summary>
        public BoundValues MaxValue, MinValue;
        /// <summary>
        /// Loaded points in file order, followed by any centroids that Triangulate and
        /// Tetrahardonate append. Every other list refers to points by their index here.
        /// </summary>
        protected List<Point> Points;
        /// <summary>
        /// Point pairs created by AddEdge. Faces refer to them by index, and the two point indices
        /// keep the order they were passed in.
        /// </summary>
        protected List<Edge> Edges;
        /// <summary>
        /// Triangles, each stored as three edge indices in the order (a,b), (a,c), (b,c).
        /// SetFaceNormals and GetPolygonIndices read the corners back from that order.
        /// </summary>
        protected List<Face> Faces;
        protected List<TriangulatedPolygon> Facelets;
        protected List<TetrahardonatedCube> Tetrahardons;
        /// <summary>
        /// Pairs of faces. For a quad the second face is (a,c), (a,d), (c,d), so a, b, c, d run
        /// around the quad.
        /// </summary>
        protected List<Polygon> Polygons;
        /// <summary>
        /// Cells from 3D structured zones and BRICK elements. Their corners form two parallel rings
        /// of four, V1 to V4 and V5 to V8.
        /// </summary>
        protected List<MarchedCube> Cubes;
        /// <summary>
        /// One entry per zone, holding its header text and the indices of the polygons and cubes it
        /// produced.
        /// </summary>
        protected List<Element> Elements;
        /// <summary>
        /// Names as read, in upper case. Null until Load reads a VARIABLES line. After Load it
        /// holds Z, at index 2 when Load had to add it, so Variables[n] names Data[n].
        /// </summary>
        protected List<string> Variables;
        private FileStream stream;
        private StreamReader streamReader;
        private string Title;

        /// <summary>
        /// Only creates empty lists. Tetrahardons stays null until Tetrahardonate runs, and
        /// Variables stays null until Load.
        /// </summary>
        public ScoOteRParser()
        {
            ResetData();
        }

        /// <summary>
        /// Reads the whole file in one pass: an optional title line, a required VARIABLES line,
        /// then ZONE blocks for as long as each block is followed by another ZONE line. Returns
        /// false, after showing a message box, when the VARIABLES line is missing. Earlier data is
        /// not cleared, so a second call on the same instance appends to every list and adds more
        /// bound slots.
        /// </summary>
        public bool Load(string FileName)
        {
            stream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
            streamReader = new StreamReader(stream);

            string s = ReadLine();
            // ReadLine never returns an empty string, so s[0] exists here. A title is either a
            // TITLE line or a line that starts with a quote.
            if (s != null && (s.StartsWith("TITLE") || s[0] == '\"'))
            {
                // For TITLE = "A B", splitting on quotes gives TITLE = , then A B, then an empty
                // piece, so Temp[1] is the title. A line without quotes is kept whole.
                string[] Temp = s.Split('\"');
                if(Temp.Length == 1)
                    Title = Temp[0];
                else
                Title = Temp[1];
                s = ReadLine();
            }

            if (s != null && s.StartsWith("VARIABLES"))
            {
                // With spaces removed, VARIABLES = "X", "Y", "P" becomes VARIABLES="X","Y","P".
                // Splitting on quotes gives VARIABLES=, X, a comma, Y, a comma, P and an empty
                // piece, so the names sit at the odd indices. Spaces inside names are removed too.
                s = s.Replace(" ", "");
                string[] Temp = s.Split('\"');
                Variables = new List<string>();
                for (int i = 1; i < Temp.Length; i += 2)
                {
                    Variables.Add(Temp[i]);
                    MaxValue.data.Add(double.MinValue);
                    MinValue.data.Add(double.MaxValue);
                }

                //added so that Z value is present at all times
                if (Variables.IndexOf("Z") == -1)
                {
                    // The extra slot is appended last, while the zero Z value sits at Data[2] of
                    // every point. Positions still line up, because all slots start with the same
                    // sentinels and only the slot count matters.
                    MaxValue.data.Add(double.MinValue);
                    MinValue.data.Add(double.MaxValue);
                }
            }
            else
            {
                // Closing the StreamReader also closes the FileStream under it.
                streamReader.Close();
                MessageBox.Show("Error Loading File\n The file might be corrupted or in the wrong format");
                return false;
            }

            // The first line after VARIABLES is treated as a zone header, without checking that it
            // starts with ZONE.
            s = ReadLine();
            do
            {
                s = s.Replace(" ", "");
                // The text after F= runs up to the next '=', so Temp[1] can hold more than the
                // format. For example, F=FEPOINT,ET=TRIANGLE gives FEPOINT,ET. That is why only a
                // prefix is compared.
                int index = s.IndexOf("F=");
                string[] Temp = s.Substring(index).Split('=');
                // Drops the four letters ZONE: ZONE T="A",I=3,J=2,F=POINT gives the header
                // T="A",I=3,J=2,F=POINT.
                string ZoneHeader = s.Remove(0, 4);
                // FEPOINT and FEBLOCK start with neither POINT nor BLOCK, so testing the shorter
                // formats first cannot catch them.
                if (Temp[1].Substring(0, 5) == "POINT")
                {
                    if (!ReadStructuredZone(ZoneHeader, type.Point))
                        return false;
                }
                else if (Temp[1].Substring(0, 5) == "BLOCK")
                {
                    if (!ReadStructuredZone(ZoneHeader, type.Block))
                        return false;
                }
                else if (Temp[1].Substring(0, 7) == "FEPOINT")
                {
                    if (!ReadFiniteElementZone(ZoneHeader, type.Point))
                        return false;
                }
                else if (Temp[1].Substring(0, 7) == "FEBLOCK")
                {
                    if (!ReadFiniteElementZone(ZoneHeader, type.Block))
                        return false;
                }
                // Each zone reader leaves the stream just past its own data. The next line either
                // starts another zone or ends the loop, and the rest of the file is left unread. A
                // zone whose format matches no branch has its data left in place, so its first
                // data line ends the loop.
                s = ReadLine();
            }
            while (s != null && s.Substring(0, 4) == "ZONE");

            //added so that Z value is present at all times
            if (Variables.IndexOf("Z") == -1)
            {
                // Inserting at index 2 matches the zero that ReadPoints and ReadBlock put at
                // Data[2]. This runs after all zones because the readers detect a missing Z by
                // looking it up in Variables.
                Variables.Insert(2, "Z");
            }

            streamReader.Close();
            stream.Close();
            return true;
        }

        private void ReadPoints(int PointsNum)
        {
            for (int i = 0; i < PointsNum; ++i)
            {
                Point p = new Point(13);
                string s = ReadLine();
                string[] Temp = s.Split(' ');
                // Position among the non-empty tokens, which is the variable's index in the file.
                int count = 0;
                foreach (string t in Temp)
                {
                    if (t == "")
                        continue;
                    //added so that Z value is present at all times
                    if (count == 2 && Variables.IndexOf("Z") == -1)
                        p.Data.Add(0);

                    // The Z value is stored negated, so bounds and SetFaceNormals see the negated
                    // value.
                    if (count == 2 && Variables.IndexOf("Z") != -1)
                        //this is valid only if 'Z' is the third variable (which might not be the case)
                        p.Data.Add(double.Parse(t) * -1);
                    else
                        p.Data.Add(double.Parse(t));
                    count++;
                }
                // Bounds are updated as soon as a point holds all its values.
                Points.Add(p);
                CheckMaxMin(p);
            }
        }

        private void ReadBlock(int PointsNum)
        {
            // The zone's points follow those of earlier zones, from Init on.
            int Init = Points.Count;
            for (int i = 0; i < PointsNum; ++i)
            {
                Point P = new Point(13);
                Points.Add(P);
            }

            // One pass per bound slot, which counts the Z slot even before Z joins Variables.
            for (int n = 0; n < MaxValue.data.Count; ++n)
            {
                int i = 0;
                // With no Z in the file, pass 2 only writes zeros and reads no lines.
                if (n == 2 && Variables.IndexOf("Z") == -1)
                {
                    for (int k = Init; k < Points.Count; ++k)
                        Points[k].Data.Add(0);
                    continue;
                }

                // i counts values across line breaks, so one pass can span several lines and ends
                // once PointsNum values have been read.
                while (i < PointsNum)
                {
                    string s = ReadLine();
                    string[] Temp = s.Split(' ');
                    foreach (string t in Temp)
                    {
                        if (t == "")
                            continue;
                        if (n == 2 && Variables.IndexOf("Z") != -1)
                            //this is valid only if 'Z' is the third variable (which might not be the case)
                            Points[Init + i].Data.Add(double.Parse(t) * -1);
                        else
                            Points[Init + i].Data.Add(double.Parse(t));
                        i++;
                    }
                }
            }

            // Bounds are checked only after every variable is present on every point of the zone.
            for (int k = Init; k < Points.Count; ++k)
            {
                CheckMaxMin(Points[k]);
            }
        }

        private bool ReadStructuredZone(string ZoneHeader, type Type)
        {
            int I = 0, J = 0, K = 0, Init = Points.Count;
            Element E = new Element(13);
            E.ZoneHeader = ZoneHeader;
            // Only tokens starting with I, J or K are used, and Substring(2) skips the letter and
            // its equals sign, so I=30 gives 30. Tokens such as T= or F= are ignored.
            string[] Temp = ZoneHeader.Split(',');

            foreach (string t in Temp)
            {
                if (t == "")
                    continue;
                if (t[0] == 'I')
                {
                    I = int.Parse(t.Substring(2));
                    continue;
                }
                if (t[0] == 'J')
                {
                    J = int.Parse(t.Substring(2));
                    continue;
                }
                if (t[0] == 'K')
                {
                    K = int.Parse(t.Substring(2));
                    continue;
                }
            }

            // A 2D zone has no K and counts as one layer. With I=3, J=2 and no K, PointsNum is 6.
            K = (K == 0) ? 1 : K;
            int PointsNum = I * J * K;
            if (Type == type.Point)
            {
                ReadPoints(PointsNum);
            }
            else
            {
                ReadBlock(PointsNum);
            }

            // Cells run over i < I-1 and j < J-1 because each cell uses its +1 neighbours. With
            // I=3, J=2 and Init=0, the cell at i=0 uses points 0, 1, 3 and 4.
            for (int k = 0; k < K; ++k)
                for (int j = 0; j < J - 1; ++j)
                    for (int i = 0; i < I - 1; ++i)
                    {
                        // F1 and F2 split the quad (i,j), (i+1,j), (i+1,j+1), (i,j+1) along its
                        // diagonal. For the cell above, F1 gets edges (0,1), (0,4), (1,4) and F2
                        // gets (0,4), (0,3), (4,3), so GetPolygonIndices returns 0, 1, 4, 3.
                        Face F1;
                        F1.Edge1Index = AddEdge(i + Init + I * J * k + I * j, i + Init + I * J * k + I * j + 1);
                        F1.Edge2Index = AddEdge(i + Init + I * J * k + I * j, i + Init + I * J * k + I * (j + 1) + 1);
                        F1.Edge3Index = AddEdge(i + Init + I * J * k + I * j + 1, i + Init + I * J * k + I * (j + 1) + 1);
                        Faces.Add(F1);
                        // The normal is computed right after the face is added, from the point
                        // data already read. It only changes corners that do not have a normal
                        // yet.
                        SetFaceNormals(Faces.Count - 1);

                        Face F2;
                        F2.Edge1Index = AddEdge(i + Init + I * J * k + I * j, i + Init + I * J * k + I * (j + 1) + 1);
                        F2.Edge2Index = AddEdge(i + Init + I * J * k + I * j, i + Init + I * J * k + I * (j + 1));
                        F2.Edge3Index = AddEdge(i + Init + I * J * k + I * (j + 1) + 1, i + Init + I * J * k + I * (j + 1));
                        Faces.Add(F2);
                        SetFaceNormals(Faces.Count - 1);

                        Polygon Pol;
                        Pol.Face1Index = Faces.Count - 2;
                        Pol.Face2Index = Faces.Count - 1;
                        Polygons.Add(Pol);
                        E.PolygonsIndex.Add(Polygons.Count - 1);

                        // The top layer has no layer above, so it only gets its quad at k, and K=1
                        // makes no side faces or cubes. Quads shared by neighbouring cells or
                        // layers are added once for each of them. AddEdge merges their edges, but
                        // Faces and Polygons keep every copy.
                        if (K > 1 && k < K - 1)
                        {
                            Face F3;
                            F3.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * (k + 1) + I * j + 1);
                            F3.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * (k + 1) + I * (j + 1) + 1);
                            F3.Edge3Index = AddEdge(i + Init + I * J * (k + 1) + I * j + 1, i + Init + I * J * (k + 1) + I * (j + 1) + 1);
                            Faces.Add(F3);
                            SetFaceNormals(Faces.Count - 1);

                            Face F4;
                            F4.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * (k + 1) + I * (j + 1) + 1);
                            F4.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * (k + 1) + I * (j + 1));
                            F4.Edge3Index = AddEdge(i + Init + I * J * (k + 1) + I * (j + 1) + 1, i + Init + I * J * (k + 1) + I * (j + 1));
                            Faces.Add(F4);
                            SetFaceNormals(Faces.Count - 1);

                            Polygon Pol2;
                            Pol2.Face1Index = Faces.Count - 2;
                            Pol2.Face2Index = Faces.Count - 1;
                            Polygons.Add(Pol2);
                            E.PolygonsIndex.Add(Polygons.Count - 1);

                            // F5 and F6 form the side at i+1, as the ring (i+1,j,k+1), (i+1,j,k),
                            // (i+1,j+1,k), (i+1,j+1,k+1).
                            Face F5;
                            F5.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j + 1, i + Init + I * J * k + I * j + 1);
                            F5.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j + 1, i + Init + I * J * k + I * (j + 1) + 1);
                            F5.Edge3Index = AddEdge(i + Init + I * J * k + I * j + 1, i + Init + I * J * k + I * (j + 1) + 1);
                            Faces.Add(F5);
                            SetFaceNormals(Faces.Count - 1);

                            Face F6;
                            F6.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j + 1, i + Init + I * J * k + I * (j + 1) + 1);
                            F6.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j + 1, i + Init + I * J * (k + 1) + I * (j + 1) + 1);
                            F6.Edge3Index = AddEdge(i + Init + I * J * k + I * (j + 1) + 1, i + Init + I * J * (k + 1) + I * (j + 1) + 1);
                            Faces.Add(F6);
                            SetFaceNormals(Faces.Count - 1);

                            Polygon Pol3;
                            Pol3.Face1Index = Faces.Count - 2;
                            Pol3.Face2Index = Faces.Count - 1;
                            Polygons.Add(Pol3);
                            E.PolygonsIndex.Add(Polygons.Count - 1);

                            // F7 and F8 form the side at i, as the ring (i,j,k+1), (i,j,k),
                            // (i,j+1,k), (i,j+1,k+1).
                            Face F7;
                            F7.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * k + I * j);
                            F7.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * k + I * (j + 1));
                            F7.Edge3Index = AddEdge(i + Init + I * J * k + I * j, i + Init + I * J * k + I * (j + 1));
                            Faces.Add(F7);
                            SetFaceNormals(Faces.Count - 1);

                            Face F8;
                            F8.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * k + I * (j + 1));
                            F8.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * (k + 1) + I * (j + 1));
                            F8.Edge3Index = AddEdge(i + Init + I * J * k + I * (j + 1), i + Init + I * J * (k + 1) + I * (j + 1));
                            Faces.Add(F8);
                            SetFaceNormals(Faces.Count - 1);

                            Polygon Pol4;
                            Pol4.Face1Index = Faces.Count - 2;
                            Pol4.Face2Index = Faces.Count - 1;
                            Polygons.Add(Pol4);
                            E.PolygonsIndex.Add(Polygons.Count - 1);

                            // F9 and F10 form the side at j, as the ring (i,j,k+1), (i,j,k),
                            // (i+1,j,k), (i+1,j,k+1).
                            Face F9;
                            F9.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * k + I * j);
                            F9.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * k + I * j + 1);
                            F9.Edge3Index = AddEdge(i + Init + I * J * k + I * j, i + Init + I * J * k + I * j + 1);
                            Faces.Add(F9);
                            SetFaceNormals(Faces.Count - 1);

                            Face F10;
                            F10.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * k + I * j + 1);
                            F10.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * j, i + Init + I * J * (k + 1) + I * j + 1);
                            F10.Edge3Index = AddEdge(i + Init + I * J * k + I * j + 1, i + Init + I * J * (k + 1) + I * j + 1);
                            Faces.Add(F10);
                            SetFaceNormals(Faces.Count - 1);

                            Polygon Pol5;
                            Pol5.Face1Index = Faces.Count - 2;
                            Pol5.Face2Index = Faces.Count - 1;
                            Polygons.Add(Pol5);
                            E.PolygonsIndex.Add(Polygons.Count - 1);

                            // F11 and F12 form the side at j+1, as the ring (i,j+1,k+1),
                            // (i,j+1,k), (i+1,j+1,k), (i+1,j+1,k+1).
                            Face F11;
                            F11.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * (j + 1), i + Init + I * J * k + I * (j + 1));
                            F11.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * (j + 1), i + Init + I * J * k + I * (j + 1) + 1);
                            F11.Edge3Index = AddEdge(i + Init + I * J * k + I * (j + 1), i + Init + I * J * k + I * (j + 1) + 1);
                            Faces.Add(F11);
                            SetFaceNormals(Faces.Count - 1);

                            Face F12;
                            F12.Edge1Index = AddEdge(i + Init + I * J * (k + 1) + I * (j + 1), i + Init + I * J * k + I * (j + 1) + 1);
                            F12.Edge2Index = AddEdge(i + Init + I * J * (k + 1) + I * (j + 1), i + Init + I * J * (k + 1) + I * (j + 1) + 1);
                            F12.Edge3Index = AddEdge(i + Init + I * J * k + I * (j + 1) + 1, i + Init + I * J * (k + 1) + I * (j + 1) + 1);
                            Faces.Add(F12);
                            SetFaceNormals(Faces.Count - 1);

                            Polygon Pol6;
                            Pol6.Face1Index = Faces.Count - 2;
                            Pol6.Face2Index = Faces.Count - 1;
                            Polygons.Add(Pol6);
                            E.PolygonsIndex.Add(Polygons.Count - 1);

                            // V1 to V4 are (i,j,k), (i+1,j,k), (i+1,j,k+1), (i,j,k+1), a ring on
                            // the side at j, and V5 to V8 are the same ring at j+1.
                            // Tetrahardonate's split depends on this order.
                            MarchedCube C1;
                            C1.Vertex1 = i + Init + I * J * k + I * j;
                            C1.Vertex2 = i + Init + I * J * k + I * j + 1;
                            C1.Vertex3 = i + Init + I * J * (k + 1) + I * j + 1;
                            C1.Vertex4 = i + Init + I * J * (k + 1) + I * j;
                            C1.Vertex5 = i + Init + I * J * k + I * (j + 1);
                            C1.Vertex6 = i + Init + I * J * k + I * (j + 1) + 1;
                            C1.Vertex7 = i + Init + I * J * (k + 1) + I * (j + 1) + 1;
                            C1.Vertex8 = i + Init + I * J * (k + 1) + I * (j + 1);
                            Cubes.Add(C1);
                            E.CubesIndex.Add(Cubes.Count - 1);
                        }
                    }
            Elements.Add(E);
            return true;
        }

        /// <summary>
        /// Reads an unstructured zone: N points through ReadPoints or ReadBlock, then E
        /// connectivity lines, one per element, holding 1-based node numbers local to the zone.
        /// TRIANGLE elements give one face each, QUADRILATERAL and TETRAHEDRON give a polygon of
        /// two faces, and BRICK gives six polygons and a MarchedCube.
        /// </summary>
        private bool ReadFiniteElementZone(string ZoneHeader, type Type)
        {
            int Init = Points.Count;
            int N = 0, E = 0;
            string ET = "";
            Element EE = new Element(13);
            EE.ZoneHeader = ZoneHeader;
            string[] Temp = ZoneHeader.Split(',');
            foreach (string t in Temp)
            {
                if (t == "")
                    continue;
                if (t[0] == 'N')
                {
                    N = int.Parse(t.Substring(2));
                    continue;
                }
                // ET is tested before E so that ET=... is not read as the element count.
                // Substring(3) skips ET=.
                if (t.Substring(0, 2) == "ET")
                {
                    ET = t.Substring(3);
                    continue;
                }
                if (t[0] == 'E')
                {
                    E = int.Parse(t.Substring(2));
                    continue;
                }
            }

            if (Type == type.Point)
            {
                ReadPoints(N);
            }
            else
            {
                ReadBlock(N);
            }

            // Declared outside the loop because a pair of triangles spans two iterations.
            Polygon Pol = new Polygon();
            for (int i = 0; i < E; ++i)
            {
                // A line is read for every element, even when ET matches no branch, so the whole
                // connectivity block is always consumed.
                string s = ReadLine();
                if (ET == "TRIANGLE")
                {
                    int[] Triangle = new int[3];
                    string[] Temp2 = s.Split(' ');
                    int j = 0;
                    foreach (string t in Temp2)
                    {
                        if (t == "")
                            continue;
                        // Node n becomes point Init + n - 1, so with Init=6, node 1 is point 6.
                        Triangle[j] = int.Parse(t) - 1 + Init;
                        j++;
                    }
                    Face F;
                    F.Edge1Index = AddEdge(Triangle[0], Triangle[1]);
                    F.Edge2Index = AddEdge(Triangle[0], Triangle[2]);
                    F.Edge3Index = AddEdge(Triangle[1], Triangle[2]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    // Consecutive triangles are paired into one polygon: even-numbered ones start
                    // a pair, odd ones finish it. With an odd element count, the last triangle
                    // finishes its own pair, as a polygon whose two faces are the same.
                    if (i % 2 == 0)
                    {
                        Pol = new Polygon();
                        Pol.Face1Index = Faces.Count - 1;
                    }
                    if (i % 2 == 1 || i == E - 1)
                    {
                        Pol.Face2Index = Faces.Count - 1;
                        Polygons.Add(Pol);
                        EE.PolygonsIndex.Add(Polygons.Count - 1);
                    }
                }
                else if (ET == "QUADRILATERAL" || ET == "TETRAHEDRON")
                {
                    // The four nodes are taken as the ring 0, 1, 2, 3 and split along 0-2. A
                    // TETRAHEDRON is read the same way, as one quad of its four nodes.
                    int[] Quad = new int[4];
                    string[] Temp2 = s.Split(' ');
                    int j = 0;
                    foreach (string t in Temp2)
                    {
                        if (t == "")
                            continue;
                        Quad[j] = int.Parse(t) - 1 + Init;
                        j++;
                    }
                    Face F;
                    F.Edge1Index = AddEdge(Quad[0], Quad[1]);
                    F.Edge2Index = AddEdge(Quad[0], Quad[2]);
                    F.Edge3Index = AddEdge(Quad[1], Quad[2]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);
                    F.Edge1Index = AddEdge(Quad[0], Quad[2]);
                    F.Edge2Index = AddEdge(Quad[0], Quad[3]);
                    F.Edge3Index = AddEdge(Quad[2], Quad[3]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    Pol = new Polygon();
                    Pol.Face1Index = Faces.Count - 2;
                    Pol.Face2Index = Faces.Count - 1;
                    Polygons.Add(Pol);
                    EE.PolygonsIndex.Add(Polygons.Count - 1);
                }
                else if (ET == "BRICK")
                {
                    // Nodes 0-3 and 4-7 form two rings. The six polygons below are the rings 0123,
                    // 4567, 3267, 0154, 1562 and 0473, each built so that GetPolygonIndices
                    // returns its corners in ring order.
                    int[] Brick = new int[8];
                    string[] Temp2 = s.Split(' ');
                    int j = 0;
                    foreach (string t in Temp2)
                    {
                        if (t == "")
                            continue;
                        Brick[j] = int.Parse(t) - 1 + Init;
                        j++;
                    }
                    Face F;
                    F.Edge1Index = AddEdge(Brick[0], Brick[1]);
                    F.Edge2Index = AddEdge(Brick[0], Brick[2]);
                    F.Edge3Index = AddEdge(Brick[1], Brick[2]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);
                    F.Edge1Index = AddEdge(Brick[0], Brick[2]);
                    F.Edge2Index = AddEdge(Brick[0], Brick[3]);
                    F.Edge3Index = AddEdge(Brick[2], Brick[3]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    Pol = new Polygon();
                    Pol.Face1Index = Faces.Count - 2;
                    Pol.Face2Index = Faces.Count - 1;
                    Polygons.Add(Pol);
                    EE.PolygonsIndex.Add(Polygons.Count - 1);

                    F.Edge1Index = AddEdge(Brick[4], Brick[5]);
                    F.Edge2Index = AddEdge(Brick[4], Brick[6]);
                    F.Edge3Index = AddEdge(Brick[5], Brick[6]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);
                    F.Edge1Index = AddEdge(Brick[4], Brick[6]);
                    F.Edge2Index = AddEdge(Brick[4], Brick[7]);
                    F.Edge3Index = AddEdge(Brick[6], Brick[7]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    Pol = new Polygon();
                    Pol.Face1Index = Faces.Count - 2;
                    Pol.Face2Index = Faces.Count - 1;
                    Polygons.Add(Pol);
                    EE.PolygonsIndex.Add(Polygons.Count - 1);

                    F.Edge1Index = AddEdge(Brick[3], Brick[2]);
                    F.Edge2Index = AddEdge(Brick[3], Brick[6]);
                    F.Edge3Index = AddEdge(Brick[2], Brick[6]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);
                    F.Edge1Index = AddEdge(Brick[3], Brick[6]);
                    F.Edge2Index = AddEdge(Brick[3], Brick[7]);
                    F.Edge3Index = AddEdge(Brick[6], Brick[7]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    Pol = new Polygon();
                    Pol.Face1Index = Faces.Count - 2;
                    Pol.Face2Index = Faces.Count - 1;
                    Polygons.Add(Pol);
                    EE.PolygonsIndex.Add(Polygons.Count - 1);

                    F.Edge1Index = AddEdge(Brick[0], Brick[1]);
                    F.Edge2Index = AddEdge(Brick[0], Brick[5]);
                    F.Edge3Index = AddEdge(Brick[1], Brick[5]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);
                    F.Edge1Index = AddEdge(Brick[0], Brick[5]);
                    F.Edge2Index = AddEdge(Brick[0], Brick[4]);
                    F.Edge3Index = AddEdge(Brick[5], Brick[4]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    Pol = new Polygon();
                    Pol.Face1Index = Faces.Count - 2;
                    Pol.Face2Index = Faces.Count - 1;
                    Polygons.Add(Pol);
                    EE.PolygonsIndex.Add(Polygons.Count - 1);

                    F.Edge1Index = AddEdge(Brick[1], Brick[5]);
                    F.Edge2Index = AddEdge(Brick[1], Brick[6]);
                    F.Edge3Index = AddEdge(Brick[5], Brick[6]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);
                    F.Edge1Index = AddEdge(Brick[1], Brick[6]);
                    F.Edge2Index = AddEdge(Brick[1], Brick[2]);
                    F.Edge3Index = AddEdge(Brick[6], Brick[2]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    Pol = new Polygon();
                    Pol.Face1Index = Faces.Count - 2;
                    Pol.Face2Index = Faces.Count - 1;
                    Polygons.Add(Pol);
                    EE.PolygonsIndex.Add(Polygons.Count - 1);

                    F.Edge1Index = AddEdge(Brick[0], Brick[4]);
                    F.Edge2Index = AddEdge(Brick[0], Brick[7]);
                    F.Edge3Index = AddEdge(Brick[4], Brick[7]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);
                    F.Edge1Index = AddEdge(Brick[0], Brick[7]);
                    F.Edge2Index = AddEdge(Brick[0], Brick[3]);
                    F.Edge3Index = AddEdge(Brick[7], Brick[3]);
                    Faces.Add(F);
                    SetFaceNormals(Faces.Count - 1);

                    Pol = new Polygon();
                    Pol.Face1Index = Faces.Count - 2;
                    Pol.Face2Index = Faces.Count - 1;
                    Polygons.Add(Pol);
                    EE.PolygonsIndex.Add(Polygons.Count - 1);

                    // Corners keep the file's node order. Tetrahardonate splits the same six faces
                    // that the polygons above describe.
                    MarchedCube C;
                    C.Vertex1 = Brick[0];
                    C.Vertex2 = Brick[1];
                    C.Vertex3 = Brick[2];
                    C.Vertex4 = Brick[3];
                    C.Vertex5 = Brick[4];
                    C.Vertex6 = Brick[5];
                    C.Vertex7 = Brick[6];
                    C.Vertex8 = Brick[7];
                    Cubes.Add(C);
                    EE.CubesIndex.Add(Cubes.Count - 1);
                }
            }

            Elements.Add(EE);
            return true;
        }

        /// <summary>
        /// Turns polygons into triangles in Facelets. Zones whose header contains TRIANGLE are
        /// copied face by face. Every other polygon is treated as a quad and split into four
        /// triangles around a new centroid point appended to Points. Each call appends again, so
        /// running it twice duplicates facelets and centroids.
        /// </summary>
        public virtual void Triangulate()
        {
            foreach (var e in Elements)
            {
                //check if its a triangle, then no need to triangulate
                if (e.ZoneHeader.Contains("TRIANGLE"))
                {
                    for (int i = 0; i < e.PolygonsIndex.Count; ++i)
                    {
                        TriangulatedPolygon tp = new TriangulatedPolygon();
                        // Edge1's two points and Edge2's second point are the face's corners a, b,
                        // c, provided the edges kept the order AddEdge was given.
                        tp.Vertex1Index = Edges[Faces[Polygons[e.PolygonsIndex[i]].Face1Index].Edge1Index].Point1Index;
                        tp.Vertex2Index = Edges[Faces[Polygons[e.PolygonsIndex[i]].Face1Index].Edge1Index].Point2Index;
                        tp.Vertex3Index = Edges[Faces[Polygons[e.PolygonsIndex[i]].Face1Index].Edge2Index].Point2Index;
                        Facelets.Add(tp);
                        // A lone last triangle is a polygon of one face, emitted once.
                        if (Polygons[e.PolygonsIndex[i]].Face2Index == Polygons[e.PolygonsIndex[i]].Face1Index)
                            continue;
                        tp.Vertex1Index = Edges[Faces[Polygons[e.PolygonsIndex[i]].Face2Index].Edge1Index].Point1Index;
                        tp.Vertex2Index = Edges[Faces[Polygons[e.PolygonsIndex[i]].Face2Index].Edge1Index].Point2Index;
                        tp.Vertex3Index = Edges[Faces[Polygons[e.PolygonsIndex[i]].Face2Index].Edge2Index].Point2Index;
                        Facelets.Add(tp);
                    }
                    continue;
                }

                for (int i = 0; i < e.PolygonsIndex.Count; ++i)
                {
                    // Corners come back in ring order a, b, c, d.
                    int[] indices = GetPolygonIndices(e.PolygonsIndex[i]);
                    if (indices == null)
                        continue;
                    // The centroid averages the four corners per variable. For corners 0, 1, 4, 3
                    // with X values 0, 1, 1, 0, it gets X = 0.5. It is not passed to CheckMaxMin,
                    // and as an average it stays within the loaded bounds.
                    Point p = new Point(13);
                    for (int j = 0; j < Variables.Count; ++j)
                    {
                        p.Data.Add((Points[indices[0]].Data[j] + Points[indices[1]].Data[j] + Points[indices[2]].Data[j] + Points[indices[3]].Data[j]) / 4);
                    }
                    // get normals of one point since it'll be the same for centroid
                    p.NormalX = Points[indices[0]].NormalX;
                    p.NormalY = Points[indices[0]].NormalY;
                    p.NormalZ = Points[indices[0]].NormalZ;

                    Points.Add(p);

                    // Four triangles fan around the centroid n. For the quad above they are
                    // (0,1,n), (1,4,n), (4,3,n) and (3,0,n).
                    TriangulatedPolygon[] tP = new TriangulatedPolygon[4];
                    tP[0].Vertex1Index = indices[0];
                    tP[0].Vertex2Index = indices[1];
                    tP[0].Vertex3Index = Points.Count - 1;
                    tP[1].Vertex1Index = indices[1];
                    tP[1].Vertex2Index = indices[2];
                    tP[1].Vertex3Index = Points.Count - 1;
                    tP[2].Vertex1Index = indices[2];
                    tP[2].Vertex2Index = indices[3];
                    tP[2].Vertex3Index = Points.Count - 1;
                    tP[3].Vertex1Index = indices[3];
                    tP[3].Vertex2Index = indices[0];
                    tP[3].Vertex3Index = Points.Count - 1;

                    Facelets.AddRange(tP);
                }
            }
        }

        /// <summary>
        /// Splits each MarchedCube into twelve tetrahedra that share a new centroid point, the
        /// average of the eight corners for each variable. The list is recreated on each call, but
        /// centroids are appended to Points again every time. The centroid gets no normal and no
        /// bounds update.
        /// </summary>
        public virtual void Tetrahardonate()
        {
            Tetrahardons = new List<TetrahardonatedCube>();

            for (int i = 0; i < Cubes.Count; ++i)
            {
                Point p = new Point(13);
                int[] indices = GetCubeIndices(i);
                for (int j = 0; j < Variables.Count; j++)
                {
                    p.Data.Add((Points[indices[0]].Data[j] + Points[indices[1]].Data[j] + Points[indices[2]].Data[j] + Points[indices[3]].Data[j] + Points[indices[4]].Data[j] + Points[indices[5]].Data[j] + Points[indices[6]].Data[j] + Points[indices[7]].Data[j]) / 8d);
                }
                
                Points.Add(p);

                // Each consecutive pair of triples covers one cube face, split along a diagonal.
                // Named by corner, the faces are V1V2V3V4, V1V4V8V5, V5V6V7V8, V2V3V7V6, V1V2V6V5
                // and V4V3V7V8.
                TetrahardonatedCube th;
                th.Vertex1Index = indices[0]; th.Vertex2Index = indices[1]; th.Vertex3Index = indices[2]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[0]; th.Vertex2Index = indices[2]; th.Vertex3Index = indices[3]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[0]; th.Vertex2Index = indices[3]; th.Vertex3Index = indices[4]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[3]; th.Vertex2Index = indices[4]; th.Vertex3Index = indices[7]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[4]; th.Vertex2Index = indices[5]; th.Vertex3Index = indices[6]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[4]; th.Vertex2Index = indices[6]; th.Vertex3Index = indices[7]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[1]; th.Vertex2Index = indices[2]; th.Vertex3Index = indices[5]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[2]; th.Vertex2Index = indices[5]; th.Vertex3Index = indices[6]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[0]; th.Vertex2Index = indices[1]; th.Vertex3Index = indices[5]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[0]; th.Vertex2Index = indices[5]; th.Vertex3Index = indices[4]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[3]; th.Vertex2Index = indices[2]; th.Vertex3Index = indices[6]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
                th.Vertex1Index = indices[3]; th.Vertex2Index = indices[6]; th.Vertex3Index = indices[7]; th.Vertex4Index = Points.Count - 1;
                Tetrahardons.Add(th);
            }
        }

        /// <summary>
        /// Returns the list itself, so callers see later additions.
        /// </summary>
        public List<TriangulatedPolygon> FACELETS
        {
            get
            {
                return Facelets;
            }
        }

        /// <summary>
        /// Null until Tetrahardonate has run.
        /// </summary>
        public List<TetrahardonatedCube> TETRAHARDONS
        {
            get
            {
                return Tetrahardons;
            }
        }

        public List<MarchedCube> CUBES
        {
            get
            {
                return Cubes;
            }
        }

        /// <summary>
        /// The loaded points come first, followed by any centroids added by Triangulate and
        /// Tetrahardonate.
        /// </summary>
        public List<Point> POINTS
        {
            get
            {
                return Points;
            }
        }


        #region Helper's Function

        /// <summary>
        /// Tetrahardons and Variables are not created here.
        /// </summary>
        private void ResetData()
        {
            Points = new List<Point>();
            Edges = new List<Edge>();
            Faces = new List<Face>();
            Facelets = new List<TriangulatedPolygon>();
            Polygons = new List<Polygon>();
            Cubes = new List<MarchedCube>();
            Elements = new List<Element>();
            MaxValue = new BoundValues(13);
            MinValue = new BoundValues(13);
        }

        /// <summary>
        /// Returns the next line that contains a character other than a space, with its leading
        /// spaces removed and converted to upper case, or null at end of file. Lines made only of
        /// spaces are skipped like empty ones, so callers never get an empty string. Tabs are not
        /// stripped.
        /// </summary>
        private string ReadLine()
        {
            string s = streamReader.ReadLine();

            bool blankLine = true;
            while (blankLine)
            {
                blankLine = false;
                // Empty lines are skipped here. A null line ends the loop.
                while (s == "")
                    s = streamReader.ReadLine();
                //remove spaces at the begining
                while (s != null && s[0] == ' ')
                {
                    s = s.Remove(0, 1);
                    if (s == "")
                    {
                        // s is now empty, so the next pass of the outer loop reads past this line.
                        blankLine = true;
                        break;
                    }
                }
            }

            return s == null ? s : s.ToUpper();
        }

        /// <summary>
        /// Every variable, X, Y and Z included, is tracked on its own.
        /// </summary>
        private void CheckMaxMin(Point p)
        {
            // p.Data must not hold more values than there are bound slots. Load sizes the slots to
            // Variables.Count plus the Z slot, which matches every loaded point.
            for (int i = 0; i < p.Data.Count; ++i)
            {
                if (p.Data[i] >= MaxValue.data[i])
                    MaxValue.data[i] = p.Data[i];
                if (p.Data[i] <= MinValue.data[i])
                    MinValue.data[i] = p.Data[i];
            }
        }

        /// <summary>
        /// Returns the index of a stored edge equal to (Index1, Index2), or appends a new edge.
        /// List.IndexOf scans linearly, so each call costs time in proportion to the number of
        /// edges already stored. Whether (a,b) matches a stored (b,a) depends on Edge's equality,
        /// and face corners are read back from the stored edge's point order.
        /// </summary>
        private int AddEdge(int Index1, int Index2)
        {
            Edge E;
            E.Point1Index = Index1;
            E.Point2Index = Index2;
            int EdgeIndex = Edges.IndexOf(E);
            if (EdgeIndex == -1)
            {
                Edges.Add(E);
                return Edges.Count - 1;
            }
            return EdgeIndex;
        }

        /// <summary>
        /// Reads a quad's corners from its two faces: a and b from the first face's Edge1, c from
        /// its Edge2, d from the second face's Edge3. For faces (a,b), (a,c), (b,c) and (a,c),
        /// (a,d), (c,d), that gives the ring a, b, c, d.
        /// </summary>
        private int[] GetPolygonIndices(int PolygonIndex)
        {
            int[] indices = new int[4];
            indices[0] = Edges[Faces[Polygons[PolygonIndex].Face1Index].Edge1Index].Point1Index;
            indices[1] = Edges[Faces[Polygons[PolygonIndex].Face1Index].Edge1Index].Point2Index;
            indices[2] = Edges[Faces[Polygons[PolygonIndex].Face1Index].Edge2Index].Point2Index;
            indices[3] = Edges[Faces[Polygons[PolygonIndex].Face2Index].Edge3Index].Point2Index;
            return indices;
        }

        /// <summary>
        /// Copies the eight corners into an array so that Tetrahardonate can index them from
        /// indices[0] to indices[7].
        /// </summary>
        private int[] GetCubeIndices(int CubeIndex)
        {
            int[] indices = new int[8];
            indices[0] = Cubes[CubeIndex].Vertex1;
            indices[1] = Cubes[CubeIndex].Vertex2;
            indices[2] = Cubes[CubeIndex].Vertex3;
            indices[3] = Cubes[CubeIndex].Vertex4;
            indices[4] = Cubes[CubeIndex].Vertex5;
            indices[5] = Cubes[CubeIndex].Vertex6;
            indices[6] = Cubes[CubeIndex].Vertex7;
            indices[7] = Cubes[CubeIndex].Vertex8;
            return indices;
        }

        /// <summary>Calculate face normals for a given face. As the loaded file doesn't have normals set, will have to be calculated.</summary>
        /// <param name="FaceIndex">Index of the face.</param>
        private void SetFaceNormals(int FaceIndex)
        {
            // For a face with edges (a,b), (a,c), (b,c), P1, P2 and P3 are the corners a, c and b.
            // Data[0], Data[1] and Data[2] serve as x, y and z.
            Point P1 = Points[Edges[Faces[FaceIndex].Edge1Index].Point1Index];
            Point P2 = Points[Edges[Faces[FaceIndex].Edge2Index].Point2Index];
            Point P3 = Points[Edges[Faces[FaceIndex].Edge3Index].Point1Index];
            Microsoft.DirectX.Vector3 V,W;

            // A point whose normal is all zero counts as unset. The first face to reach a point
            // fixes its normal, and later faces leave it alone.
            if (P1.NormalX == 0 && P1.NormalY == 0 && P1.NormalZ == 0)
            {
                V = new Microsoft.DirectX.Vector3((float)(P2.Data[0] - P1.Data[0]), (float)(P2.Data[1] - P1.Data[1]), (float)(P2.Data[2] - P1.Data[2]));
                W = new Microsoft.DirectX.Vector3((float)(P3.Data[0] - P1.Data[0]), (float)(P3.Data[1] - P1.Data[1]), (float)(P3.Data[2] - P1.Data[2]));
                // Each of the three branches computes the same vector, (b-a) x (c-a), from its own
                // corner, so all three corners of a face get the same orientation.
                V = Microsoft.DirectX.Vector3.Cross(W, V);
                V.Normalize();
                P1.NormalX = V.X; P1.NormalY = V.Y; P1.NormalZ = V.Z;
                // The changed point is written back at its index in Points.
                Points[Edges[Faces[FaceIndex].Edge1Index].Point1Index] = P1;
            }
            if (P2.NormalX == 0 && P2.NormalY == 0 && P2.NormalZ == 0)
            {
                V = new Microsoft.DirectX.Vector3((float)(P1.Data[0] - P2.Data[0]), (float)(P1.Data[1] - P2.Data[1]), (float)(P1.Data[2] - P2.Data[2]));
                W = new Microsoft.DirectX.Vector3((float)(P3.Data[0] - P2.Data[0]), (float)(P3.Data[1] - P2.Data[1]), (float)(P3.Data[2] - P2.Data[2]));
                V = Microsoft.DirectX.Vector3.Cross(V, W);
                V.Normalize();
                P2.NormalX = V.X; P2.NormalY = V.Y; P2.NormalZ = V.Z;
                Points[Edges[Faces[FaceIndex].Edge2Index].Point2Index] = P2;
            }
            if (P3.NormalX == 0 && P3.NormalY == 0 && P3.NormalZ == 0)
            {
                V = new Microsoft.DirectX.Vector3((float)(P1.Data[0] - P3.Data[0]), (float)(P1.Data[1] - P3.Data[1]), (float)(P1.Data[2] - P3.Data[2]));
                W = new Microsoft.DirectX.Vector3((float)(P2.Data[0] - P3.Data[0]), (float)(P2.Data[1] - P3.Data[1]), (float)(P2.Data[2] - P3.Data[2]));
                V = Microsoft.DirectX.Vector3.Cross(W, V);
                V.Normalize();
                P3.NormalX = V.X; P3.NormalY = V.Y; P3.NormalZ = V.Z;
                Points[Edges[Faces[FaceIndex].Edge3Index].Point1Index] = P3;
            }
        }

        /// <summary>Inverse all the normals for all points. Useful when axis flip</summary>
        protected void InverseNormals()
        {
            // Flips every point, centroids included, and applying it twice restores the original
            // normals.
            for (int i = 0; i < Points.Count; ++i)
            {
                Point p = Points[i];
                p.NormalX *= -1;
                p.NormalY *= -1;
                p.NormalZ *= -1;
                Points[i] = p;
            }
        }

        #endregion
    }
}
