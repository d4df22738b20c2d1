/*
 * Holds three integer vertex indices of one triangle plus an integer color value.
 */
namespace PelvaFen
{
    struct TriangulatedPolygon
    {
        public int Vertex1Index;
        public int Vertex2Index;
        public int Vertex3Index;
        public int Color;
    }
}
