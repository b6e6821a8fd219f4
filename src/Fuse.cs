/*
 * Declares an empty MonoBehaviour component with no behaviour of its own.
 */
using UnityEngine;
using RecyclingIsMurder;

namespace RecyclingIsMurder
{
    public class Fuse : MonoBehaviour
    {
    }
}
