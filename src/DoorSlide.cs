/*
 * Sliding door driven by an Animator bool named Closed. Opening or closing sets isClosed, pushes
 * it to the animator and plays audio. With openOnProximity set and the door unlocked, any collider
 * entering the trigger opens it and any collider leaving closes it.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class DoorSlide : Door {

		private Animator anim;

		public DoorSlide(){}

		private void Start(){
			Setup();
		}

		protected override void Setup(){
			base.Setup();
			anim = GetComponent<Animator>();
			// Syncs the animator with the starting isClosed value before any open or close
			// happens.
			anim.SetBool ("Closed", isClosed);
		}

		private void OnTriggerEnter(Collider other){
			if (!locked && openOnProximity) {
				OpenDoor ();
			}
		}
		private void OnTriggerExit(Collider other){
			if(!locked && openOnProximity){
				CloseDoor();
			}
		}


		protected override void OpenDoor(){
			isClosed = false;
			anim.SetBool ("Closed", isClosed);
			PlayAudioOpen ();
		}

		protected override void CloseDoor(){
			isClosed = true;
			anim.SetBool ("Closed", isClosed);
			PlayAudioClose ();
		}
	
	}
}
