using UnityEngine;

namespace RecyclingIsMurder
{
	/// <summary>
	/// Drives RobotArm from inspector sliders each frame in a fixed order. It toggles the test
	/// cube, applies the keep options to the slider values, and sends the base, joint and
	/// ball-joint angles. It then pins the ball joint's world rotation if that keep is on, and
	/// finally sends the hold and hand angles. Each keep option latches its target on the first
	/// frame it is on and enforces it on later frames.
	/// </summary>
	public class RobotController : MonoBehaviour {

		public bool keepHoldBaseAngle = false;
		/// <summary>
		/// The last flags record whether each keep was on last frame, so turning a keep on captures
		/// a fresh target instead of enforcing an old one.
		/// </summary>
		private bool lastKeepHoldBaseAngle = false;
		
		public bool keepHoldRotation = false;
		private bool lastKeepHoldRotation = false;

		public bool keepBallJointRotation = false;
		private bool lastKeepBallJointRotation = false;

		[Range(0, 360)]public float rotateBase = 90f;
		[Range(60, 140)]public float rotateJoint1 = 50f;
		[Range(35, 120)]public float rotateJoint2 = 60f;
		[Range(-60, 60)]public float rotateJoint3 = 0f;
		[Range(-70, 30)]public float rotateJoint4 = 0f;
		[Range(-30, 30)]public float ballJointX = 0f;
		[Range(-30, 30)]public float ballJointZ = 0f;
		[Range(0, 360)]public float rotateHold = 0f;
		[Range(0, 90)]public float rotateHand = 0f;

		private float keptHoldBaseAngle;
		private float keptHoldRotation;
		private Quaternion keptBallJointRotation = Quaternion.identity;

		/// <summary>
		/// Both sums are recomputed each Update before the keeps adjust any slider.
		/// </summary>
		public float sumHoldBaseAngles;
		public float sumHoldRotation;
		

		private RobotArm robotArm;
		public bool showTestCube = true;
		private bool lastShowTestCube = true;


		public RobotController(){}

		// Use this for initialization
		private void Start () {
			robotArm = GetComponent<RobotArm>();
		}
		
		// Update is called once per frame
		private void Update () {
			ShowTestCube();
			KeepHoldBaseAngle();
			KeepHoldRotation();
			robotArm.RotateBase(rotateBase);
			robotArm.RotateJoint1(rotateJoint1);
			robotArm.RotateJoint2(rotateJoint2);
			robotArm.RotateJoint3(rotateJoint3);
			robotArm.RotateJoint4(rotateJoint4);
			robotArm.RotateBallJoint(ballJointX, ballJointZ);
			// After the slider's pose, so a kept world rotation wins over it.
			KeepBallJointRotation();
			robotArm.RotateHold(rotateHold);
			robotArm.RotateHand(rotateHand);
		}

		private void KeepHoldBaseAngle(){
			// For example, joints 100, 60, 0, -20 sum to 140. With the keep on, moving joint1 to
			// 110 sets joint4 to 140 - (110 + 60 + 0) = -30. The result is not clamped to joint4's
			// slider range.
			sumHoldBaseAngles = rotateJoint1 + rotateJoint2 + rotateJoint3 + rotateJoint4;
			if(keepHoldBaseAngle){
				if(lastKeepHoldBaseAngle){
					rotateJoint4 = keptHoldBaseAngle - (rotateJoint1 + rotateJoint2 + rotateJoint3);
				}else{
					keptHoldBaseAngle = sumHoldBaseAngles;
					lastKeepHoldBaseAngle = true;
				}
			}else{
				lastKeepHoldBaseAngle = false;
			}
		}


		private void KeepHoldRotation(){
			// For example, base 90 and hold 0 latch 90. Turning base to 120 sets hold to -30, so
			// base plus hold stays at 90, even outside the hold slider's 0-360 range.
			sumHoldRotation = rotateBase + rotateHold;
			if(keepHoldRotation){
				if(lastKeepHoldRotation){
					rotateHold = keptHoldRotation - rotateBase;
				}else{
					keptHoldRotation = sumHoldRotation;
					lastKeepHoldRotation = true;
				}
			}else{
				lastKeepHoldRotation = false;
			}
		}

		private void KeepBallJointRotation(){
			if(keepBallJointRotation){
				if(lastKeepBallJointRotation){
					// Writing world rotation overrides the local pose RotateBallJoint just set, so
					// the ball joint keeps its world orientation while the joints before it move.
					robotArm.ballJoint.rotation = keptBallJointRotation;
				}else{
					// Latches after this frame's RotateBallJoint, so the captured rotation
					// includes the current slider pose.
					keptBallJointRotation = robotArm.ballJoint.rotation;
					lastKeepBallJointRotation = true;
				}
			}else{
				lastKeepBallJointRotation = false;
			}
		}


		private void ShowTestCube(){
			if(showTestCube != lastShowTestCube){
				// Runs only on change, so SetActive is not called every frame. Both flags start
				// true, so nothing happens until showTestCube is toggled.
				robotArm.testCube.SetActive(showTestCube);
				lastShowTestCube = showTestCube;
			}
		}
	}
}
