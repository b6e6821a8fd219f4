/*
 * Drives one hand between a resting pose and a target. Move starts a lerp toward a target within
 * arm length, and Update advances it until the hand is within 0.01 of the target. It then holds
 * the hand there in the grab gesture, and retreats to restingPos when the target leaves reach or F
 * is pressed.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Hand : MonoBehaviour {
		public bool rightHand;
		public Transform attachedShoulder;
		public Transform restingPos;
		public float armLength = 2f;
		public float moveSpeed = 1f;
		private Animator anim;
		/// <summary>
		/// Animator trigger names are hashed once, so SetTrigger avoids string lookups on each
		/// call.
		/// </summary>
		private int GrabLarge = Animator.StringToHash("GrabLarge");
		private int Natural = Animator.StringToHash("Natural");
		private int Grab = Animator.StringToHash("Grab");
		private int Release = Animator.StringToHash("Release");
		public Handgesture moving;
		private Transform targetPos;
		private Transform grabPosition;
		private AudioSource audioGrab;
		public bool robotHand;
		public bool moveHand = true;

		// Use this for initialization
		void Start () {
			anim = GetComponent<Animator>();
			audioGrab = GetComponent<AudioSource>();
		}
		
		// Update is called once per frame
		void Update () {
			if (moveHand) {
                CheckHandPosition();
                CheckRetreatHand();
			}
		}

		private void CheckRetreatHand()
		{
			if(Input.GetKeyDown(KeyCode.F)) {
                anim.SetTrigger(Natural);
                targetPos = restingPos;
				moving = Handgesture.Retreating;
				progress = 0;
			}
		}

		/// <summary>
		/// Interpolation factor, reset to 0 on every new move or retreat and grown by moveSpeed
		/// times frame time.
		/// </summary>
		private float progress;

		private void CheckHandPosition() {
			if(moving == Handgesture.Moving || moving == Handgesture.Retreating) {
				MoveToPosition(targetPos);
			} else if (moving == Handgesture.Grabbed) {
				HoldAtPosition(grabPosition);
			}
		}

		public void Move(Transform target) {
			if (moveHand && IsInRange(target)) {
				targetPos = target;
				moving = Handgesture.Moving;
                anim.SetTrigger(Natural);
				progress = 0;
			}

		}

		public void Retreat()
		{
			targetPos = restingPos;
			moving = Handgesture.Retreating;
			if(robotHand) {
				anim.SetTrigger(Release);
			} else {
				anim.SetTrigger(Natural);
			}
			progress = 0;
		}

		private void MoveToPosition(Transform target) {
			if (moveHand)
			{
				// The lerp starts from the current position with a growing factor, so the hand
				// closes in faster each frame and snaps onto the target once progress reaches 1.
				// Example: moveSpeed 1 at 50 frames per second reaches 1 after 50 frames. A
				// finished retreat also enters Grabbed, holding at restingPos.
				progress += moveSpeed * Time.deltaTime;
                transform.position = Vector3.Lerp(transform.position, target.position, progress);
                if((transform.position - target.position).magnitude <= 0.01f) {
                    anim.SetTrigger(GrabLarge);
					moving = Handgesture.Grabbed;
					grabPosition = target;
				}
			}
		}

		private void HoldAtPosition(Transform target) {
			if (moveHand)
			{
				if(IsInRange(target)) {
					transform.position = target.position;
				} else {
					targetPos = restingPos;
					moving = Handgesture.Retreating;
					progress = 0;
				}
			}
		}

		public bool IsInRange(Transform target) {
			if (!moveHand)
			{
				return true;
			}
			
			float distance = (target.transform.position - attachedShoulder.transform.position).magnitude;

			if (distance > armLength)
			{
				return false;
			}

			return true;
		}

		public void PlayGrabSound()
		{
			audioGrab.Play();
		}
	}
}
