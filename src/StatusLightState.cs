/*
 * Four status light states; Closed comes first and is the default.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum StatusLightState
    {
        Closed, Open, Warning, Off
    }
}
