/*
 * Groups three integer edge indices, naming the edges that bound one face.
 */
namespace PelvaFen
{
    struct Face
    {
        public int Edge1Index;
        public int Edge2Index;
        public int Edge3Index;
    }
}
