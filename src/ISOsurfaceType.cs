/*
 * Names two isosurface methods, MarchingCubes and Tetrahadrons, as enum choices.
 */
namespace PelvaFen
{
    enum ISOsurfaceType
    {
        MarchingCubes,
        Tetrahadrons
    }
}
