/*
 * Poses a two-sided gripper every frame from three sliders. rotation turns rotationAxis about
 * world Y, degree bends the upper and lower finger segments, and position slides each lower
 * segment from its Start position toward its stop marker.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class RobotGrip : MonoBehaviour {

		[Range(0, 92)]public float degree = 0;
		[Range(0, 360)]public float rotation = 0;
		[Range(0, 1)]public float position = 0;
		public Transform rotationAxis;

		public Transform leftUpper;
		public Transform leftLower;
		public Transform rightUpper;
		public Transform rightLower;

		private Vector3 leftStart;
		private Vector3 rightStart;

		public Transform leftStop;
		public Transform rightStop;

		public RobotGrip(){}

		private void Start(){
			leftStart = leftLower.localPosition;
			rightStart = rightLower.localPosition;
		}

		private void Update () {
			rotationAxis.rotation = Quaternion.Euler(0, rotation, 0);
			// 360 - degree on X equals -degree, so each upper segment bends opposite to its lower
			// one, and the right side mirrors the left. For example, degree 30 gives left upper
			// -30, left lower 30, right upper 30 and right lower -30.
			leftUpper.localRotation = Quaternion.Euler(360-degree, 0, 0);
			rightUpper.localRotation = Quaternion.Euler(-(360 - degree), 0, 0);
			leftLower.localRotation = Quaternion.Euler(degree, 0, 0);
			rightLower.localRotation = Quaternion.Euler(-degree, 0, 0);

			// position 0 keeps the local position captured at Start and 1 reaches the stop's
			// localPosition. The stop's value is used as-is, so it matches only when the stop
			// shares the segment's parent.
			leftLower.localPosition = Vector3.Lerp(leftStart, leftStop.localPosition, position);
			rightLower.localPosition = Vector3.Lerp(rightStart, rightStop.localPosition, position);


		}
	}
}
