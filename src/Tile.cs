/*
 * An empty component class; it adds nothing to the object it is on.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Tile : MonoBehaviour
    {
    }
}
