using UnityEngine;

namespace RecyclingIsMurder
{
	/// <summary>
	/// Fuse box on the base Lock class. On unlock and lock preparation it sets the Animator bool
	/// Closed, plays audio and starts a new WaitForClose(1) coroutine. FindFuses gathers every Fuse
	/// below it, inactive ones included, and logs which are inactive.
	/// </summary>
	public class FuseBox : Lock {

		private Fuse[] fuses;
		private Animator anim;
		private AudioSource audioOpen;
		private AudioSource audioClose;


		public FuseBox(){}


		private void Start(){
			Setup();
		}

		protected override void Setup(){
			base.Setup ();
			anim = GetComponent<Animator> ();
			audioOpen = GetComponent<AudioSource> ();
			// Both fields get the same first AudioSource, so the open and close sounds share one
			// source.
			audioClose = GetComponent<AudioSource> ();
		}

		protected override void UnlockPreparation(){
			anim.SetBool("Closed", true);
			Debug.Log ("FuseBox: Opening fuse");
			audioOpen.Play ();
			// Each preparation starts a fresh WaitForClose; a finished one would not run again.
			coroutine = WaitForClose(1);
			StartCoroutine (coroutine);
		}

		protected override void LockPreparation(){
			anim.SetBool("Closed", false);
			Debug.Log ("FuseBox: Closing fuse");
			audioClose.Play ();
			coroutine = WaitForClose(1);
			StartCoroutine(coroutine);
			audioClose.Play ();
		}


		private void FindFuses(){
			int children = transform.childCount;
			
			// Passing true includes Fuse components on inactive children, which the loop below
			// then reports by name.
			fuses = GetComponentsInChildren<Fuse>(true);
			
			Debug.Log (string.Format("children # {0}, fuses # {1}, all fuses: {2}", children, fuses.Length, fuses));
			
			foreach(Fuse fuse in fuses){
				if(!fuse.gameObject.activeSelf){
					Debug.Log (string.Format("Fuse {0} is inactive", fuse.name));
				}
			}

		}
	}
}
