/*
 * Holds four integer vertex indices, the corner count of one tetrahedron.
 */
namespace PelvaFen
{
    struct TetrahardonatedCube
    {
        public int Vertex1Index;
        public int Vertex2Index;
        public int Vertex3Index;
        public int Vertex4Index;
    }
}
