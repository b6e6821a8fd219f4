/*
 * A draggable wall tile that holds its grid x and z position and its current rotation.
 */
namespace RecyclingIsMurder
{
    public class WallTile : Draggable
    {

        public int currentrotation;

        public int xPos;
        public int zPos;
    }
}
