/*
 * Inspector data for one tile: type, fixed flag, start rotation and xpos/ypos grid position.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class TileConfiguration : MonoBehaviour {

		public TileType tileType;
		public bool fixedTile = false;
		public int startRotation;
		public int xpos;
		public int ypos;

		public TileConfiguration(){}
	}
}
