/*
 * Pairs two integer face indices into one polygon, as its field names state.
 */
namespace PelvaFen
{
    struct Polygon
    {
        public int Face1Index;
        public int Face2Index;
    }
}
