/*
 * Stores eight integer vertex values, Vertex1 through Vertex8, matching the eight corners a cube
 * has.
 */
namespace PelvaFen
{
    struct MarchedCube
    {
        public int Vertex1;
        public int Vertex2;
        public int Vertex3;
        public int Vertex4;
        public int Vertex5;
        public int Vertex6;
        public int Vertex7;
        public int Vertex8;
    }
}
