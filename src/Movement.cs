/*
 * Moves and turns the player from stick input. MoveCharacter walks the CharacterController
 * relative to the body's facing. RotateHead pitches the camera container within limits and turns
 * the body either smoothly or, in comfort mode, by fixed snaps.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Movement : MonoBehaviour {
		private CharacterController cc;
		private Vector3 moveVector;

		// movement speed
		public float moveSpeed = 1;
		public float turnSpeedVertical = 1;
		public float turnSpeedHorizontal = 1;

		//CameraFocus
		public GameObject cameraContainer;
		public GameObject camera;


		//Rotation
		private float lastTurn;
		public bool comfortMode = true;
		public float rotationSpeed = 30;
		public float movementSpeed = 1;
		public float cooldown = 0.3f;
		/// <summary>
		/// Set by a snap and cleared only once the stick returns near centre, so one push gives one
		/// snap.
		/// </summary>
		private bool turned = false;
		

		// Use this for initialization
		void Start () {
			cc = GetComponent<CharacterController>();
			lastTurn = Time.time;
		}
		
		public void MoveCharacter (Vector3 moveVector)
		{
            if (Game.paused) { return; }
			// A dead zone of 0.1 on each axis ignores small stick drift.
			if (moveVector.x > 0.1f || moveVector.x < (-0.1f) || moveVector.z > 0.1f || moveVector.z < (-0.1f))
			{
                Vector3 tempVector = new Vector3(moveVector.x, 0, moveVector.z);

                // TransformDirection makes the input relative to the body's facing; the result is
                // then scaled to the distance for this frame.
                tempVector = transform.TransformDirection(tempVector) * moveSpeed * Time.deltaTime;
                cc.Move(tempVector);
				// lock character height
				transform.position = new Vector3(transform.position.x, 1.07f, transform.position.z);
			}
		}

		public void RotateHead(Vector3 lookVector)
		{
			if (lookVector.x > 0.1f || lookVector.x < (-0.1f) || lookVector.y > 0.1f || lookVector.y < (-0.1f))
            {

				Vector3 cameraRotation = cameraContainer.transform.rotation.eulerAngles;
				float xRot = cameraRotation.x + (lookVector.y * turnSpeedVertical * Time.fixedDeltaTime);

				// Euler x lies in 0 to 360, so pitch past 85 downward clamps to 85, and pitch past
				// 85 upward (below 275) clamps to 275. Example: 80 plus 10 gives 90, which becomes
				// 85; 280 minus 10 gives 270, which becomes 275.
				if (xRot > 85 && xRot < 180)
				{
					xRot = 85f;
				}
				else if(xRot < 275 && xRot > 180)
				{
					xRot = 275f;
				}
				

				Vector3 characterRotation = transform.rotation.eulerAngles;
				float yRot = characterRotation.y + (lookVector.x * turnSpeedHorizontal * Time.fixedDeltaTime);

				Quaternion camAngle = Quaternion.Euler(xRot, cameraRotation.y, 0f);
				cameraContainer.transform.rotation = camAngle;

				if (comfortMode)
                {
                    ComfortMode(lookVector);
				}
				else
                {
					Quaternion charAngle = Quaternion.Euler(characterRotation.x, yRot, characterRotation.z);
					transform.rotation = charAngle;
				}
			}
			else if (comfortMode)
			{
				// Back at rest the stick re-arms the snap turn.
				ComfortMode(lookVector);
			}
        }

        public void ComfortMode(Vector3 lookVector)
        {
            if (!turned)
            {
                if (Time.time > (lastTurn + cooldown))
                {
					float x = lookVector.x;
					// Snaps by rotationSpeed degrees, signed by stick direction, only past 0.7 and
					// after cooldown seconds. Re-arming needs the stick under 0.3, so values from
					// 0.3 to 0.7 do nothing. Example: x = -0.8 turns -30 degrees.
					if (Mathf.Abs(x) > 0.7f)
                    {
                        float rot = rotationSpeed;

                        if (x < 0)
                        {
                            rot = -rotationSpeed;
						}
						transform.Rotate(0, rot, 0);
                        turned = true;
                        lastTurn = Time.time;
                    }
                }
            }
            else
            {
                float x = lookVector.x;
                if (Mathf.Abs(x) < 0.3f)
                {
                    turned = false;
                }
            }
            
        }
	}	
}
