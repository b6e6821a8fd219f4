/*
 * Conveyor piece that takes a new payload, parents it to slideContainer at zero local offset, and
 * fires the Slide trigger on the Animator of its Slider child.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class ConveyorSlide : ConveyorMove {

		public Transform slideContainer;
		private Animator sliderAnim;


		public ConveyorSlide(){}
		
		private void Start(){
			sliderAnim = transform.FindChild("Slider").GetComponent<Animator> ();
			Setup();
		}
		
		private void Setup(){
			sliderAnim = transform.FindChild("Slider").GetComponent<Animator> ();
		}

		public override void NewPayLoad(){
			Debug.Log ("NewPayLoad called in ConveyerSlide");
			// Parenting comes before zeroing localPosition, so the inherited payload lands exactly
			// on the container's origin.
			payload.transform.SetParent (slideContainer);
			payload.transform.localPosition = Vector3.zero;
			sliderAnim.SetTrigger ("Slide");
		}

		private void LateUpdate(){

		}

	}
}
