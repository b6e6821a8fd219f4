/*
 * Holds only a TileType value set in the inspector, with no behaviour of its own.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ControlPanel : MonoBehaviour
    {
        public TileType tileType;
    }
}
