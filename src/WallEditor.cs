/*
 * Builds a grid of TileNeighbours from a TileSlot grid. Each slot that holds an item gets flags
 * for whether it and its four neighbours hold items, and every other slot gets a plain
 * TileNeighbours for its position. FindWalls stores the grid and its size in fields that the
 * private helpers read, so it must run before them, and each call replaces that state. Cells one
 * step outside the grid count as empty, so a border tile reports no neighbour on that side.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class WallEditor : MonoBehaviour
    {
        int xDim;
        int zDim;
        TileSlot[,] grid;
        TileNeighbours[,] neighboursGrid;

        public TileNeighbours[,] FindWalls(TileSlot[,] roomConfig)
        {
            xDim = roomConfig.GetLength(0);
            zDim = roomConfig.GetLength(1);
            grid = roomConfig;
            neighboursGrid = new TileNeighbours[xDim, zDim];

            Debug.Log(string.Format("Size of field is {0} * {1}", xDim, zDim));

            for (int x = 0; x < xDim; x++)
            {
                for (int z = 0; z < zDim; z++)
                {
                    var pos = new TilePosition(x, z);

                    // A null slot and a slot with no item both take the plain branch.
                    if(roomConfig[x,z] != null && roomConfig[x,z].item != null)
                    {
                        // piece found, do neighbour check
                        neighboursGrid[x, z] = this.FindNeighbours(pos);
                        Debug.Log(neighboursGrid[x, z].ToString());
                    }
                    else
                    {
                        // no piece found, add empty object to grid
                        neighboursGrid[x, z] = new TileNeighbours(pos);
                    }
                }
            }
            return neighboursGrid;
        }

        private TileNeighbours FindNeighbours(TilePosition position)
        {
            Debug.Log(string.Format("WallEditor: Checking tile {0},{1}", position.x, position.z));

            // Each flag, empty included, is the negation of EmptyTile, so true means that cell
            // holds an item. Top and bottom step along z, and left and right step along x. For
            // example, on a 3 by 3 grid the tile at 0,1 gets left false because x = -1 is on the
            // edge.
            return new TileNeighbours()
            {
                position = position,
                empty = !EmptyTile(position.x, position.z),
                top = !EmptyTile(position.x, position.z + 1),
                bottom = !EmptyTile(position.x, position.z - 1),
                left = !EmptyTile(position.x - 1, position.z),
                right = !EmptyTile(position.x + 1, position.z)
            };
        }

        private bool EmptyTile(int xpos, int zpos)
        {
            // The edge test runs first and the || short-circuits, so IsEmpty never indexes a
            // neighbour at -1 or at the dimension, which would be out of range.
            if (IsOnGridEdge(xpos, zpos) || IsEmpty(xpos, zpos))
            {
                return true;
            }
            return false;
        }

        private bool IsOutsideGrid(int xpos, int zpos)
        {
            if (xpos < -1 || xpos > xDim || zpos < -1 || zpos > zDim)
            {
                return true;
            }
            return false;
        }

        private bool IsOnGridEdge(int xpos, int zpos)
        {
            bool output = false;
            if (xpos == -1)
            {
                output = true;
                Debug.Log(string.Format("Empty tile: Left X Edge piece found at X: {0}, Z: {1}, Dim: {2}", xpos, zpos, xDim));
            }
            else if (xpos == xDim)
            {
                output = true;
                Debug.Log(string.Format("Empty tile: Right X Edge piece found at at X: {0}, Z: {1}, Dim: {2}", xpos, zpos, xDim));
            }
            else if (zpos == -1)
            {
                output = true;
                Debug.Log(string.Format("Empty tile: Bottom Z Edge piece found at at X: {0}, Z: {1}, Dim: {2}", xpos, zpos, zDim));
            }
            else if (zpos == zDim)
            {
                output = true;
                Debug.Log(string.Format("Empty tile: Top Z Edge piece found at at X: {0}, Z: {1}, Dim: {2}", xpos, zpos, zDim));
            }
            else if (xpos == -1 || xpos == xDim || zpos == -1 || zpos == zDim)
            {
                output = true;
                Debug.Log(string.Format("Empty tile: Edge piece found at X: {0}, Z: {1}", xpos, zpos));
            }
            // The result is true exactly when a coordinate is -1 or equals its dimension; the
            // branches above only choose which log line is written.
            return output || xpos == -1 || xpos == xDim || zpos == -1 || zpos == zDim;
        }

        /// <summary>
        /// A null slot counts as empty.
        /// </summary>
        private bool IsEmpty(int xpos, int zpos)
        {
            return grid[xpos, zpos] == null || grid[xpos, zpos].item == null;
        }
    }
}
