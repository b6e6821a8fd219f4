using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// For a tile, whether it and each of its four neighbours is occupied.
    /// </summary>
    public class TileNeighbours
    {
        public TilePosition position;
        public bool empty;
        public bool top;
        public bool bottom;
        public bool left;
        public bool right;

        public TileNeighbours()
        {
        }

        public TileNeighbours(TilePosition position)
        {
            this.position = position;
        }

        public override string ToString()
        {
            return string.Format("Tile {0},{1}: empty {2}, top {3}, bottom {4}, left {5}, right {6}",
                position.x, position.z, empty, top, bottom, left, right);
        }
    }
}
