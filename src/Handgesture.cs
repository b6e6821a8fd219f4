/*
 * Four hand states; Resting comes first and is the default.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum Handgesture
    {
        Resting, Moving, Retreating, Grabbed
    }
}
