/*
 * Copies the public switchedOn flag onto the Light component every frame, so changing the flag
 * from the inspector or from other code switches the light on the next Update.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class DesktopLamp : MonoBehaviour {
		private Light myLight;
		
		public bool switchedOn = false;
		
		
		
		public DesktopLamp(){}

		
		// Use this for initialization
		private void Start () {
			myLight = GetComponent<Light>();
		}
		
		// Update is called once per frame
		private void Update () {
			if(switchedOn){
				SwitchOn ();
			}else{
				SwitchOff ();
			}
		}
		
		private void SwitchOn(){
			myLight.enabled = true;
		}
		private void SwitchOff(){
			myLight.enabled = false;
		}
	}
}
