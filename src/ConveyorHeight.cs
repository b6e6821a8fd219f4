/*
 * Names four conveyor heights: hidden, low, high and turn.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum ConveyorHeight
    {
        Hidden, Low, High, Turn
    }
}
