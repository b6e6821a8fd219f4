using UnityEngine;

namespace RecyclingIsMurder
{
	public class Room : MonoBehaviour {

		// Gets filled in the inspector (superstructure of scene) with Sector objects.
		public Sector[] sectors;


		public Room(){}

	}
}
