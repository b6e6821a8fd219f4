/*
 * Nudges a separate aim object by 2 world units along x or z, then moves this object to the aim's
 * x and z while keeping its own height. Example: an aim at (4, 0, 6) puts the player at (4, y, 6).
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Teleport : MonoBehaviour {
		public GameObject teleportAim;

		public void MoveForward()
		{
			teleportAim.transform.position += new Vector3(0, 0, 2);
		}

		public void MoveBack()
		{
			teleportAim.transform.position += new Vector3(0, 0, -2);
		}

		public void MoveLeft()
		{
			teleportAim.transform.position += new Vector3(-2, 0, 0);
		}

		public void MoveRight()
		{
			teleportAim.transform.position += new Vector3(2, 0, 0);
		}

		public void JumpToPortal()
		{
			transform.position = new Vector3(teleportAim.transform.position.x, transform.position.y, teleportAim.transform.position.z);
		}
	}
}
