/*
 * Pairs two integer point indices as the two ends of one edge.
 */
namespace PelvaFen
{
    struct Edge
    {
        public int Point1Index;
        public int Point2Index;
    }
}
