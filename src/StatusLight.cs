/*
 * Status lamp that shows its state by swapping the material of the SM_Lamp_01 child. Green means
 * open, red closed, yellow warning and gray off, all loaded from Resources in Awake. Open and
 * closed also play the AudioSource. Blink runs a coroutine that alternates yellow and gray for
 * blinkPhases cycles and then settles on closed.
 */
using UnityEngine;
    using System.Collections;

namespace RecyclingIsMurder
{
	public class StatusLight : MonoBehaviour {

		public int blinkPhases = 3;
		public float blinkPhaseDuration = 0.75f;
	
		public StatusLightState currentState;
		public int number;

		private Material greenLight;
		private Material redLight;
		private Material yellowLight;
		private Material grayLight;
		
		private GameObject lightMesh;
		private AudioSource audioSwitchOn;
		private AudioSource audioSwitchOff;
		private Renderer myRenderer;
		
		public StatusLight(){}
		
		private void Awake(){
			// Load materials from Resources folder
			greenLight = (Material)Resources.Load ("M_Light_Green");
			redLight = (Material)Resources.Load ("M_Light_Red");
			yellowLight = (Material)Resources.Load ("M_Light_Yellow");
			grayLight = (Material)Resources.Load ("M_Light_Gray");
			
			lightMesh = transform.FindChild("SM_Lamp_01").gameObject;
			myRenderer = lightMesh.GetComponent<Renderer>();
			
			audioSwitchOn = GetComponent<AudioSource>();
			// Both fields get the same first AudioSource, so the switch-on and switch-off sounds
			// share one source.
			audioSwitchOff = GetComponent<AudioSource>();
		}
		
		private void Start(){
			// Applies the inspector-set state first, then records Closed as currentState whatever
			// was shown.
			CheckState();
			currentState = StatusLightState.Closed;


		}
		
		public void SwitchLight(bool switchOn){
			if(switchOn){
				SetOpen();
			}else{
				SetClosed();
			}
		}
		
		public void CheckState(){
			if(currentState == StatusLightState.Closed){
				SetClosed();
			}else if(currentState == StatusLightState.Open){
				SetOpen();
			}else if(currentState == StatusLightState.Warning){
				Blink ();
			}else if(currentState == StatusLightState.Off){
				SetOff ();
			}
		}
		
		public void SetOpen(){
			currentState = StatusLightState.Open;
			// Assigning a new one-element array leaves the renderer with just this material.
			myRenderer.materials = new Material[]{greenLight};
			audioSwitchOn.Play ();
		}
		public void SetClosed(){
			currentState = StatusLightState.Closed;
			myRenderer.materials = new Material[]{redLight};
			audioSwitchOff.Play ();
		}

		public void SetOff(){
			currentState = StatusLightState.Off;
			myRenderer.materials = new Material[]{grayLight};
		}
		
		public void Warning(){
			currentState = StatusLightState.Warning;
			myRenderer.materials = new Material[]{yellowLight};
		}

		public void Blink(){
			// Each call starts another independent Blinking coroutine, so overlapping calls
			// interleave their material changes.
			StartCoroutine (Blinking ());
		}
		

		private IEnumerator Blinking(){
			// Each phase is one yellow half and one gray half. For example, 0.75 s phases give
			// 0.375 s halves, and the default 3 phases take 2.25 s before SetClosed.
			float blinkDuration = blinkPhaseDuration / 2;
			for(int phase = 0; phase < blinkPhases; phase++){
				Warning();
				yield return new WaitForSeconds(blinkDuration);

				SetOff();
				yield return new WaitForSeconds(blinkDuration);
			}
			// Ending on closed also plays the switch-off sound.
			SetClosed();
		}
	}
}
