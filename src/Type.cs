/*
 * The enum named type tells apart two kinds of element: Point or Block.
 */
namespace PelvaFen
{
    enum type
    {
        Point,
        Block
    }
}
