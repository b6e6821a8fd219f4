using UnityEngine;

namespace RecyclingIsMurder
{
	public class ConveyorSlide : ConveyorMove {

		public Transform slideContainer;
		private Animator anim1;


		public ConveyorSlide(){}
		
		private void Start(){
			anim1 = transform.FindChild("Slider").GetComponent<Animator> ();
			Setup();
		}
		
		private void Setup(){
			anim1 = transform.FindChild("Slider").GetComponent<Animator> ();
		}

		/// <summary>
		/// Reparents the payload under slideContainer and zeroes its local position, so the load
		/// sits at the container origin before the "Slide" trigger animates it.
		/// </summary>
		public override void NewPayLoad(){
			Debug.Log ("NewPayLoad called in ConveyerSlide");
			payload.transform.SetParent (slideContainer);
			payload.transform.localPosition = Vector3.zero;
			anim1.SetTrigger ("Slide");
		}

		private void LateUpdate(){

		}

	}
}
