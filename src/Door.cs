/*
 * Base door that passes Activate and Deactivate to the OpenDoor and CloseDoor hooks, but only
 * while it is not locked. Lock and Unlock just set that flag. Derived doors override the hooks and
 * use the audio helpers. IsActive reads and writes isClosed directly, so an "active" door is a
 * closed one.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Door : MonoBehaviour, IActive, ILock {

		// Handling states
		public StatusLight status;
		public bool isClosed = false;
		public bool locked = false;
		public bool openOnProximity = false;
		
		// Audio
		private AudioSource audioOpen;
		private AudioSource audioClose;
		
		public float openSpeed = 1f;
		
		
		public Door(){}
		
		private void Start(){
			Setup();
		}
		
		protected virtual void Setup(){
			// Audio
			audioOpen = GetComponent<AudioSource>();
			// GetComponent returns the same first AudioSource for both fields, so opening and
			// closing play through one source.
			audioClose = GetComponent<AudioSource>();
		}
		
		
		public virtual void Activate(){
			Debug.Log (string.Format ("Door {0}: activate called", transform.name));
			if (!locked) {
				OpenDoor ();
			}
		}

		public virtual void Deactivate(){
			Debug.Log (string.Format ("Door {0}: deactivate called", transform.name));
			if (!locked) {
				CloseDoor ();
			}
		}


		public virtual void Lock(){
			locked = true;
		}
		
		public virtual void Unlock(){
			locked = false;
		}



		// Gets overwritten by derived classes
		protected virtual void CloseDoor(){
			
		}

		protected virtual void OpenDoor(){
			
		}

		#region IActive implementation
		public bool IsActive
		{
			get{
				return isClosed;
			}
			set{
				isClosed = value;
			}
		}
		#endregion


		// Audio
		protected virtual void PlayAudioOpen(){
			// The null check lets a door without an AudioSource open silently.
			if (audioOpen != null) {
				audioOpen.Play ();
			} 
		}
		
		protected virtual void PlayAudioClose(){
			if(audioClose != null){
				audioClose.Play();
			}
		}
	}
}
