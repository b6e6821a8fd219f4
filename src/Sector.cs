/*
 * An empty component class with no fields or messages of its own.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Sector : MonoBehaviour
    {
    }
}
