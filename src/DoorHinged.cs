/*
 * Hinged door that turns about world Y between the closed and opened angles in degrees, and starts
 * closed. Each Activate or Deactivate call moves only one Lerp step toward the target, so the
 * caller must keep calling every frame to finish the swing.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class DoorHinged : Door {

		public float closed;
		public float opened;
		private Quaternion rotClosed;
		private Quaternion rotOpened;

		public DoorHinged(){}

		private void Start(){
			Setup();
			rotClosed = Quaternion.Euler (0f, closed, 0f);
			rotOpened = Quaternion.Euler (0f, opened, 0f);
			// This sets world rotation, not local, so a rotated parent does not offset these
			// angles.
			transform.rotation = rotClosed;
		}
		
		/// <summary>
		/// Moves one easing step per call, unless locked.
		/// </summary>
		public override void Activate(){
			if (!locked) {
				OpenDoor ();
			}
		}
		
		public override void Deactivate(){
			if (!locked) {
				CloseDoor ();
			}
		}
		
		
		protected override void CloseDoor(){
			isClosed = true;
			PlayAudioClose ();
			// Each call covers the fraction openSpeed * deltaTime of the remaining angle, so the
			// swing eases out. For example, at openSpeed 1 and 60 fps each call closes about 1/60
			// of the gap.
			transform.rotation = Quaternion.Lerp (transform.rotation, rotClosed, openSpeed * Time.deltaTime);
		}
		
		protected override void OpenDoor(){
			isClosed = false;
			PlayAudioOpen ();
			transform.rotation = Quaternion.Lerp(transform.rotation, rotOpened, openSpeed * Time.deltaTime);
		}
	}
}
