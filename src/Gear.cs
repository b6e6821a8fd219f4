/*
 * Spins this object about its z Euler angle by rotationSpeed degrees per second, scaled by frame
 * time.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Gear : MonoBehaviour
	{
		public float rotationSpeed;

		// Update is called once per frame
		void Update () {
			transform.rotation = Quaternion.Euler(
				transform.rotation.eulerAngles.x,
				transform.rotation.eulerAngles.y,
				transform.rotation.eulerAngles.z + rotationSpeed * Time.deltaTime);
		}
	}
}
