/*
 * Two-part door whose down half sinks and up half rises by 1.3 units. Each frame, Update watches
 * isClosed for a change and then eases both halves toward their open or closed positions until
 * each snaps into place. Base Activate calls OpenDoor, which flips isClosed, so the movement
 * starts on the next Update.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class DoorSlideUp : Door {
		
		// States for each door parts
		private bool downIsOpening = false;
		private bool upIsOpening = false;
		private bool downIsClosing = false;
		private bool upIsClosing = false;

		// Final door parts gameObjects
		private GameObject doorDown;
		private GameObject doorUp;

		// Positions
		private Vector3 startDown;
		private Vector3 startUp;
		private Vector3 endDown;
		private Vector3 endUp;

		// Close at beginning
		private bool wasClosed = true;
		/// <summary>
		/// Distance in world units below which a half snaps onto its target and stops moving.
		/// </summary>
		private float stopDistance = 0.002f;


		public DoorSlideUp(){}


		private void Start(){
			// Set door parts
			doorDown = transform.FindChild("SM_Wall_Door_Down").gameObject;
			doorUp = transform.FindChild("SM_Wall_Door_Up").gameObject;

			startDown = doorDown.transform.position;
			startUp = doorUp.transform.position;
			// Targets come from world positions taken once at Start, so moving the door object
			// afterwards leaves them behind.
			Vector3 move = new Vector3(0, 1.3f, 0);
			endDown = startDown - move;
			endUp = startUp + move;
		}

		
		private void Update(){
			TriggerDoorOpen ();
			MoveDoors ();
		}
		
		private void TriggerDoorOpen(){
			// Flags change only on a change of isClosed. With isClosed left false and wasClosed
			// true, the first Update starts opening.
			if (isClosed != wasClosed) {
				wasClosed = isClosed;
				
				if (isClosed) {
					downIsClosing = true;
					upIsClosing = true;
					downIsOpening = false;
					upIsOpening = false;
				} else {
					downIsOpening = true;
					upIsOpening = true;
					downIsClosing = false;
					upIsClosing = false;
				}
			}
		}
		
		private void MoveDoors(){
			// Closing is checked first, but TriggerDoorOpen always clears the opposite pair, so
			// only one direction is ever set.
			if (downIsClosing || upIsClosing) {
				CloseDoor ();
			} else if (downIsOpening || upIsOpening) {
				OpenDoor ();
			}
		}

		
		private void OnTriggerEnter(Collider other){
			
		}
		private void OnTriggerExit(Collider other){
			
		}
		
		
		protected override void OpenDoor(){
			isClosed = false;
			// down, if open movement is finished a few milimeters before end position, stop and close opening process
			if ((endDown - doorDown.transform.position).magnitude < stopDistance) {
				doorDown.transform.position = endDown; 
				downIsOpening = false;
			} else {
				// Lerp never reaches the target exactly, hence the stopDistance snap. For example,
				// a 1.3 gap at openSpeed 1 and 60 fps shrinks by 1/60 per frame and needs about
				// 385 frames (6.4 s) to get under 0.002.
				doorDown.transform.position = Vector3.Lerp (doorDown.transform.position, endDown, openSpeed * Time.deltaTime);
			}
			
			// up
			if ((endUp - doorUp.transform.position).magnitude < stopDistance) {
				doorUp.transform.position = endUp; 
				upIsOpening = false;
			} else {
				doorUp.transform.position = Vector3.Lerp (doorUp.transform.position, endUp, openSpeed * Time.deltaTime);
			}
		}
		
		protected override void CloseDoor(){
			isClosed = true;
			// down
			if ((startDown - doorDown.transform.position).magnitude < stopDistance) {
				doorDown.transform.position = startDown; 
				downIsClosing = false;
			} else {
				doorDown.transform.position = Vector3.Lerp (doorDown.transform.position, startDown, openSpeed * Time.deltaTime);
			}
			
			// up
			if ((startUp - doorUp.transform.position).magnitude < stopDistance) {
				doorUp.transform.position = startUp; 
				upIsClosing = false;
			} else {
				doorUp.transform.position = Vector3.Lerp (doorUp.transform.position, startUp, openSpeed * Time.deltaTime);
			}
			
		}
	
	}
}
