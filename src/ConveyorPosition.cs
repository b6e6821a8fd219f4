/*
 * Three conveyor positions, A to C; the default is A.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum ConveyorPosition
    {
        A, B, C
    }
}
