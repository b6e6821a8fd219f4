/*
 * Holds a room's tile counts along X and Z and its TileConfiguration entries; it has no logic of
 * its own.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	[ExecuteInEditMode]
	public class RoomConfiguration : MonoBehaviour {

		public int xTiles;
		public int zTiles;
		public TileConfiguration[] tileConfig;

		public RoomConfiguration(){}
	}
}
