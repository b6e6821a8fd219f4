/*
 * Three tile kinds, A to C; the default is A.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum TileType
    {
        A, B, C
    }
}
