/*
 * An empty component class; it adds no behaviour to its object.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Draggable : MonoBehaviour
    {
    }
}
