using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// A tile's place in a room grid.
    /// </summary>
    public class TilePosition
    {
        public int x;
        public int z;

        public TilePosition(int x, int z)
        {
            this.x = x;
            this.z = z;
        }
    }
}
