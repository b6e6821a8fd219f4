/*
 * Four key kinds, A to D; the example scene's key and lock both use A.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum KeyType
    {
        A, B, C, D
    }
}
