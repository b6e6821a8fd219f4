using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// One cell of a room grid; item is the piece placed in it, null when empty.
    /// </summary>
    public class TileSlot
    {
        public GameObject item;
    }
}
