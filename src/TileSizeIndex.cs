/*
 * Tile area shapes, from None (0) through Box (5), with Max at 6.
 */
using UnityEngine;

public enum TileSizeIndex
{
    None,

    Rhomboidal,
    Quadrangle,
    Line,
    HalfLine,
    Box,

    Max,
}
