/*
 * Spins every object in pulleys about its local Z axis. Each starts at its own random angle, and
 * each RotatePulleys call turns it by -360 degrees per second scaled by deltaTime, so it should
 * run once per frame.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Pulley : MonoBehaviour {

		// Find pulleys
		public GameObject[] pulleys;
		private float startRotation;
		
		// rotation speed
		private float rotationSpeed = 360f;

		
		public Pulley(){}
		
		private void Start(){
			// set rotation to a random starting point
			for(int i=0; i<pulleys.Length; i++){
				startRotation = Random.Range(0f, 360f);
				pulleys[i].transform.Rotate (0f, 0f, startRotation);
			}
		}


		public void RotatePulleys(){
			for(int i=0; i<pulleys.Length; i++){
				pulleys[i].transform.Rotate (0f, 0f, -rotationSpeed * Time.deltaTime);
			}
		}
	}
}
