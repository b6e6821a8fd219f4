using UnityEngine;

namespace RecyclingIsMurder
{
	/// <summary>
	/// Poses a robot arm's Transform hierarchy. Its Rotate methods write local Euler rotations with
	/// fixed offsets to the base, four joints, ball joint, hold and fingers, each on its own axes.
	/// Start pairs the hydraulic cylinder parts into index-matched arrays and records the
	/// straight-line length between consecutive joints. While moving is set, Update aims each
	/// cylinder part at its partner so the pairs follow the joints.
	/// </summary>
	public class RobotArm : MonoBehaviour {

		// parts
		[SerializeField]private Transform rotationBase;
		[SerializeField]private Transform joint1;
		[SerializeField]private Transform joint2;
		[SerializeField]private Transform joint3;
		[SerializeField]private Transform joint4;
		/// <summary>
		/// Public because RobotController reads and writes this joint's world rotation directly.
		/// </summary>
		public Transform ballJoint;
		[SerializeField]private Transform rotationHold;
		[SerializeField]private Transform fingerTop;
		[SerializeField]private Transform fingerRight;
		[SerializeField]private Transform fingerLeft;
		[SerializeField]private Transform fingerBottom;

		[SerializeField]private Transform cylinderBaseLeft;
		[SerializeField]private Transform cylinderBaseCenter;
		[SerializeField]private Transform cylinderBaseRight;
		[SerializeField]private Transform cylinderElbowDownLeft;
		[SerializeField]private Transform cylinderElbowDownCenter;
		[SerializeField]private Transform cylinderElbowDownRight;
		[SerializeField]private Transform cylinderElbowUp;
		[SerializeField]private Transform cylinderHandDown;
		[SerializeField]private Transform cylinderHandUp;
		[SerializeField]private Transform cylinderKnuckleDown;
		[SerializeField]private Transform cylinderFingerTopFemale;
		[SerializeField]private Transform cylinderFingerTopMale;
		[SerializeField]private Transform cylinderFingerLeftFemale;
		[SerializeField]private Transform cylinderFingerLeftMale;
		[SerializeField]private Transform cylinderFingerRightFemale;
		[SerializeField]private Transform cylinderFingerRightMale;
		[SerializeField]private Transform cylinderFingerBottomFemale;
		[SerializeField]private Transform cylinderFingerBottomMale;
		/// <summary>
		/// RobotController shows or hides this object.
		/// </summary>
		public GameObject testCube;

		// private fields
		private float lengthSegment1;
		private float lengthSegment2;
		private float lengthSegment3;
		private float lengthSegment4;
		/// <summary>
		/// females[i] pairs with males[i], and femaleFingers[i] with maleFingers[i]. SetConstraints
		/// walks each pair with one index, so the arrays must keep equal length and matching order.
		/// </summary>
		private Transform[] females;
		private Transform[] males;
		private Transform[] femaleFingers;
		private Transform[] maleFingers;


		/// <summary>
		/// Clearing this stops the cylinder constraints; rotations set through the Rotate methods
		/// still apply.
		/// </summary>
		public bool moving = true;


		public RobotArm(){}

		private void Start(){
			Setup();
		}


		private void Setup(){
			PairHydraulicCylinderParts();
			CalculateArmSegmentLength();
		}

		private void Update(){
			if(moving){
				SetConstraints();
			}
		}

		private void PairHydraulicCylinderParts(){
			// Index order pairs the base cylinders with the elbow-down ones (left, center, right),
			// then elbow-up with hand-down, and hand-up with knuckle-down.
			females = new Transform[]{cylinderBaseLeft, cylinderBaseCenter, cylinderBaseRight, cylinderElbowUp, cylinderHandUp};
			males = new Transform[]{cylinderElbowDownLeft, cylinderElbowDownCenter, cylinderElbowDownRight, cylinderHandDown, cylinderKnuckleDown};
			// Fingers pair in top, left, right, bottom order, each female with the male of the
			// same finger.
			femaleFingers = new Transform[]{cylinderFingerTopFemale, cylinderFingerLeftFemale, cylinderFingerRightFemale, cylinderFingerBottomFemale};
			maleFingers = new Transform[]{cylinderFingerTopMale, cylinderFingerLeftMale, cylinderFingerRightMale, cylinderFingerBottomMale};
		}

		private void CalculateArmSegmentLength(){
			// World-space distances taken once, so they reflect the pose and scale the arm has at
			// Start.
			lengthSegment1 = (joint1.position - rotationBase.position).magnitude;
			lengthSegment2 = (joint2.position - joint1.position).magnitude;
			lengthSegment3 = (joint3.position - joint2.position).magnitude;
			lengthSegment4 = (joint4.position - joint3.position).magnitude;
		}



		/// <summary>
		/// LookAt points each part's forward axis at its partner's position, then a fixed 90-degree
		/// local turn follows. Partners turn in opposite directions, about X for the arm cylinders
		/// and about Y for the finger cylinders.
		/// </summary>
		private void SetConstraints(){
			for(int i=0; i<females.Length; i++){
				females[i].transform.LookAt(males[i]);
				females[i].transform.Rotate (90f, 0f, 0f);
				
				males[i].transform.LookAt(females[i]);
				males[i].transform.Rotate (-90f, 0f, 0f);
			}

			for(int i=0; i<femaleFingers.Length; i++){
				femaleFingers[i].transform.LookAt(maleFingers[i]);
				femaleFingers[i].transform.Rotate (0f, -90f, 0f);
				
				maleFingers[i].transform.LookAt(femaleFingers[i]);
				maleFingers[i].transform.Rotate (0f, 90f, 0f);
			}
		}

		/// <summary>
		/// The base keeps -90 on X and only Y varies; for example, RotateBase(90) gives Euler(-90,
		/// 90, 0).
		/// </summary>
		public void RotateBase(float rotation){
			rotationBase.localRotation = Quaternion.Euler(-90f, rotation, 0f);
		}

		public void RotateJoint1(float rotation){
			joint1.localRotation = Quaternion.Euler(rotation, 0f, 0f);
		}

		public void RotateJoint2(float rotation){
			// Joint2 takes its angle on Y with a fixed 90 on Z, unlike joints 1 and 4, which take
			// theirs on X.
			joint2.localRotation = Quaternion.Euler(0f, rotation, 90f);
		}

		public void RotateJoint3(float rotation){
			// Joint3 keeps a fixed -180 on Y, and its angle goes on X.
			joint3.localRotation = Quaternion.Euler(rotation, -180f, 0f);
		}

		public void RotateJoint4(float rotation){
			joint4.localRotation = Quaternion.Euler(rotation, 0f, 0f);
		}

		public void RotateBallJoint(float rotationX, float rotationZ){
			ballJoint.localRotation = Quaternion.Euler(rotationX, 0f, rotationZ);
		}

		public void RotateHold(float rotation){
			rotationHold.localRotation = Quaternion.Euler(-90f, -180f, rotation);
		}

		/// <summary>
		/// Opens all four fingers by the same angle. Top and bottom turn opposite ways about Y,
		/// left and right opposite ways about X, and the fixed Z values (0, 180, 270, 90) set each
		/// finger's place around the hand. For example, rotation 30 gives top Y -30 and bottom Y
		/// 30.
		/// </summary>
		public void RotateHand(float rotation){
			fingerTop.localRotation = Quaternion.Euler(0f, -rotation, 0f);
			fingerBottom.localRotation = Quaternion.Euler(0f, rotation, 180f);
			fingerLeft.localRotation = Quaternion.Euler(-rotation, 0f, 270f);
			fingerRight.localRotation = Quaternion.Euler(rotation, 0f, 90f);
		}
	}
}
