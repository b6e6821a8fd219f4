/*
 * Turns one player's input into character actions each frame. GetInput samples Rewired actions,
 * with some keyboard and mouse fallbacks, into fields. The following steps read those fields to
 * nudge and jump the teleport aim, toggle crouching, move and turn through Movement, pick the
 * active hand, and act on whatever the child camera's Look reports, either a menu item or an
 * interactive object. The whole frame is skipped while Game.Halted is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;

namespace RecyclingIsMurder
{
	/// <summary>
	/// Unity adds a CharacterController along with this component, and the Movement component on
	/// the same object fetches it for its moves.
	/// </summary>
	[RequireComponent(typeof(CharacterController))]
	public class Controller : MonoBehaviour {
		/// <summary>
		/// Index handed to Rewired in Awake; Awake runs before Start, so player is ready by the
		/// first Update.
		/// </summary>
		public int playerId;
		private Player player;
		public Game game;
		public Menu menu;

		private Look look;
		private Movement movement;
		private Teleport teleport;

		// hands
		public GameObject leftHand;
		public GameObject rightHand;
		private Material matHand;
		private Material matGhostHand;
		public GameObject activeHand;
		/// <summary>
		/// Decides which Hand reaches for a lock grip; SetRightHandActive keeps it in step with
		/// activeHand.
		/// </summary>
		private bool rightActiveHand = true;

		// input fields
		private Vector3 moveVector;
		/// <summary>
		/// Only x and z of moveVector and x and y of lookVector are written, so their other
		/// components stay zero.
		/// </summary>
		private Vector3 lookVector;

		// input buttons
		private bool grabLeft;
		private bool grabRight;
		private bool activate;
		private bool abort;
		private bool startButton;
		private bool backButton;
		private bool openButton;
		private bool closeButton;
		private bool leftTrigger;
		private bool rightTrigger;
		private bool crouchButton;
		private bool teleportButton;

		private bool testButton0;
		private bool testButton1;
		private bool testButton2;
		private bool testButton3;
		private bool testButton4;
		private bool testButton5;
		private bool testButton6;
		private bool testButton7;
		private bool testButton8;

		private bool dpadUp;
		private bool dpadDown;
		private bool dpadLeft;
		private bool dpadRight;

		// crouching variables
		private Transform head;
		private Transform body;
		private bool crouching = false;
		public float crouchFactor = .75f;
		/// <summary>
		/// Captured once from the scene pose in Start; the crouching heights sit 0.6 below them.
		/// </summary>
		private float standingHeadHeight;
		private float crouchingHeadHeight;
		private float standingBodyHeight;
		private float crouchingBodyHeight;

		// Door
		public DoorSlide doorslide;

		// Inventory
		public List<GameObject> inventory;
		
		void Awake()
		{
			// Get the Rewired Player object for this player.
			player = ReInput.players.GetPlayer(playerId);
		}

		void Start () {
			// Finds the scene object named Game, replacing any inspector value, and the children
			// named Main Camera and Body. head must carry the Look component that every action
			// reads.
			game = GameObject.Find("Game").GetComponent<Game>();
			head = transform.FindChild("Main Camera");
			look = head.GetComponent<Look>();

			// Crouching variables
			standingHeadHeight = head.localPosition.y;
			crouchingHeadHeight = standingHeadHeight - .6f;
			Debug.Log("standing head height: " + standingHeadHeight);

			body = transform.FindChild("Body");
			standingBodyHeight = body.localPosition.y;
			crouchingBodyHeight = standingBodyHeight - .6f;
			Debug.Log("standing body height: " + standingBodyHeight);
			
			movement = GetComponent<Movement>();
            teleport = GetComponent<Teleport>();

			// Both hand materials load from Resources before SetRightHandActive(true) applies
			// them, so the right hand starts active.
			matHand = Resources.Load("Materials/hand") as Material;
			matGhostHand = Resources.Load("Materials/hand_ghost") as Material;
			SetRightHandActive(true);
			
			// Replaces any inspector list with a new empty one.
			inventory = new List<GameObject>();
		}
		
		// Update is called once per frame
		void Update () {
            if (Game.Halted) {
                return;
            }
			// GetInput must come first, because every later step reads the button fields it
			// refreshes this frame.
			GetInput();
			CheckTeleport();
			Crouch();
			movement.MoveCharacter(moveVector);
			movement.RotateHead(lookVector);
			GrabObject();
			PerformActionOnObject();
			TestUnmappedButtons();
		}

		private void GetInput() {
			// Using Rewired to check input with better controller compatibility
			moveVector.x = player.GetAxis ("MoveHorizontal");
			moveVector.z = player.GetAxis("MoveVertical");
			
			lookVector.x = player.GetAxis("LookHorizontal");
			lookVector.y = player.GetAxis("LookVertical");

			// GetButtonDown and GetKeyDown are true only on the frame of the press, so holding a
			// button does not repeat the action.
			grabLeft = player.GetButtonDown("GrabLeft") || Input.GetKeyDown(KeyCode.Q);
			grabRight = player.GetButtonDown("GrabRight") || Input.GetKeyDown(KeyCode.E);

			activate = player.GetButtonDown("Activate") || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0);
			abort = player.GetButtonDown("Abort") || Input.GetKeyDown(KeyCode.B) || Input.GetMouseButtonDown(1);

			openButton = player.GetButtonDown("Open");
			closeButton = player.GetButtonDown("Close");

			leftTrigger = player.GetButtonDown("LeftTrigger");
			rightTrigger = player.GetButtonDown("RightTrigger");

			backButton = player.GetButtonDown("Back");
			startButton = player.GetButtonDown("Start");

			crouchButton = player.GetButtonDown("Crouch") || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl);
			teleportButton = player.GetButtonDown("RightStickButton");

			testButton0 = player.GetButtonDown("TestButton0");
			testButton3 = player.GetButtonDown("TestButton3");
			testButton7 = player.GetButtonDown("Menu");
		}

		/// <summary>
		/// Reads the d-pad straight from Rewired. Left beats right and up beats down within one
		/// frame, but one horizontal and one vertical nudge can both apply. A jump pressed in the
		/// same frame lands on the already moved aim.
		/// </summary>
		private void CheckTeleport() {
			if (player.GetButtonDown("DLeft"))
			{
				teleport.MoveLeft();
			}
			else if (player.GetButtonDown("DRight"))
			{
				teleport.MoveRight();
			}

			if (player.GetButtonDown("DUp"))
			{
				teleport.MoveForward();
			}
			else if (player.GetButtonDown("DDown"))
			{
				teleport.MoveBack();
			}

			if(teleportButton) {
				Debug.Log("Teleporting");
				teleport.JumpToPortal();
			}
		}

		/// <summary>
		/// The button flips the crouch state, and the heights are rewritten every frame, so any
		/// other change to their local y is overwritten. Example: a head at 1.6 and a body at 1.0
		/// drop to 1.0 and 0.4 on the first press and return on the second.
		/// </summary>
		private void Crouch() {
			if (crouchButton) {
				crouching = !crouching;
			}

			// head
			if (crouching) {
				head.transform.localPosition = new Vector3(head.transform.localPosition.x, crouchingHeadHeight, head.transform.localPosition.z);
				body.transform.localPosition = new Vector3(body.transform.localPosition.x, crouchingBodyHeight, body.transform.localPosition.z);
			} else {
				head.localPosition = new Vector3(head.localPosition.x, standingHeadHeight, head.localPosition.z);
				body.localPosition = new Vector3(body.localPosition.x, standingBodyHeight, body.localPosition.z);
			}
		}

		/// <summary>
		/// Swaps the materials on each hand's child named hand_2: the active hand gets the normal
		/// one and the other hand gets the ghost one.
		/// </summary>
		private void SetRightHandActive(bool rightHandActivate) {
			if(rightHandActivate) {
				rightActiveHand = true;

				// turn right hand mesh red, left into default material (ghost hand) and choose the right hand as active hand
				Debug.Log("Select right hand");
				rightHand.transform.FindChild("hand_2").GetComponent<Renderer>().material = matHand;
				leftHand.transform.FindChild("hand_2").GetComponent<Renderer>().material = matGhostHand;
				activeHand = rightHand;
			} else {
				rightActiveHand = false;

				// turn left hand mesh red, right into default material (ghost hand) and choose the left hand as active hand
				leftHand.transform.FindChild("hand_2").GetComponent<Renderer>().material = matHand;
				rightHand.transform.FindChild("hand_2").GetComponent<Renderer>().material = matGhostHand;
				activeHand = leftHand;
			}
		}

		/// <summary>
		/// If both grab buttons go down in one frame, the right hand wins because its call runs
		/// second.
		/// </summary>
		private void GrabObject() {
			// grab left or right depending on button press
			if(grabLeft) {
				SetRightHandActive(false);
			}
			if (grabRight) {
				SetRightHandActive(true);
			}
		}

		/// <summary>
		/// Each button is handled on its own, so activate and abort pressed together both run;
		/// close only logs.
		/// </summary>
		private void PerformActionOnObject() {
			if (activate) {
				Debug.Log("Controller: Activated");
				ActionActivate();
			}

			if(abort) {
				Debug.Log("Controller: Aborted");
				ActionAbort();
			}

			if(openButton) {
				Debug.Log("Controller: Test Button 1 X");
				ActionOpen();
			}

			if(closeButton) {
				Debug.Log("Controller: Test Button 2 Y");
			}
		}

		private void ActionActivate() {
			// menu actions
			if (look.menuItem != null) {
				// Names of the menu object hit by Look are matched to Menu calls; unknown names
				// fall through to default and do nothing.
				switch (look.menuItem) {
					case "Start" :
						Debug.Log("Menu: Start");
						menu.StartGame();
						break;
					case "Restart" :
						Debug.Log("Menu: Restart");
						menu.RestartGame();
						break;
					case "Resume" :
						Debug.Log("Menu: Resume");
						menu.ResumeGame();
						break;
					case "Exit" :
						Debug.Log("Menu: Exit");
						menu.Exit();
						break;
					case "Main" :
						Debug.Log("Menu: Main");
						menu.ShowMain();
						break;
					case "Options" :
						Debug.Log("Menu: Options");
						menu.ShowOptions();
						break;
					case "Credits" :
						Debug.Log("Menu: Credits");
						menu.ShowCredits();
						break;
					case "ShowFPS" :
						Debug.Log("Menu: ShowFPS");
						menu.ToggleFPSCounter();
						break;
					case "ToggleEffects" :
						Debug.Log("Menu: ToggleEffects");
						menu.ToggleCameraEffects();
						break;
					default:
						break;
				}
            }

            // interactive object actions
            if (look.lookedAtObject != null)
            {
				switch (look.lookedAtObject.Type)
				{
					case InteractiveType.Tile:
						break;
					default:
						break;
				}

                // This runs even when a menu item was handled above. Most types call Activate on
                // the IInteractive of Look's objectInFocus, but a table top is reached through
                // GetGameObject of the looked-at object instead.
                if (look.lookedAtObject.IsType(InteractiveType.Tile))
                {
                    look.objectInFocus.GetComponent<IInteractive>().Activate();
                }
                else if (look.lookedAtObject.IsType(InteractiveType.CodeField))
                {
                    look.objectInFocus.GetComponent<IInteractive>().Activate();
                }
                else if (look.lookedAtObject.IsType(InteractiveType.Container))
                {
                    look.objectInFocus.GetComponent<IInteractive>().Activate();
                }
				else if (look.lookedAtObject.IsType(InteractiveType.Card))
				{
					look.objectInFocus.GetComponent<IInteractive>().Activate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.Key))
				{
					look.objectInFocus.GetComponent<IInteractive>().Activate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.TableTop))
				{
					look.lookedAtObject.GetGameObject().GetComponent<IInteractive>().Activate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.Lock))
				{
					// A lock is activated and the active hand is sent toward its grip; Hand.Move
					// does nothing when the grip is beyond arm length.
					look.objectInFocus.GetComponent<IInteractive>().Activate();
					Debug.Log("opening lock");
					if (rightActiveHand)
					{
						Debug.Log("Push key right");
						rightHand.GetComponent<Hand>().Move(look.lookedAtObject.GetGrip());
					}
					else
					{
						Debug.Log("Push key left");
						leftHand.GetComponent<Hand>().Move(look.lookedAtObject.GetGrip());
					}
				}
                else if (look.lookedAtObject.IsType(InteractiveType.Drawer))
                {
					look.objectInFocus.GetComponent<IInteractive>().Activate();
                }
            }
            else
            {
                Debug.Log("there is no looked at object");
            }
		}
		private void ActionAbort() {
			// interactive objects
			if(look.lookedAtObject != null) {
				// Tiles ignore abort, and a table top receives Activate rather than Deactivate, so
				// abort on it acts like activate.
				if (look.lookedAtObject.IsType(InteractiveType.Tile))
				{
				}
				else if (look.lookedAtObject.IsType(InteractiveType.CodeField))
				{
					look.objectInFocus.GetComponent<IInteractive>().Deactivate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.Container))
				{
					look.objectInFocus.GetComponent<IInteractive>().Deactivate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.Card))
				{
					look.objectInFocus.GetComponent<IInteractive>().Deactivate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.Key))
				{
					look.objectInFocus.GetComponent<IInteractive>().Deactivate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.TableTop))
				{
					Debug.Log("Tabletop called");
					look.lookedAtObject.GetGameObject().GetComponent<IInteractive>().Activate();
				}
				else if (look.lookedAtObject.IsType(InteractiveType.Lock))
				{
					look.objectInFocus.GetComponent<IInteractive>().Deactivate();
				}
				else if(look.lookedAtObject.IsType(InteractiveType.Drawer)) 
				{
					look.objectInFocus.GetComponent<IInteractive>().Deactivate();
				}
			} else {
				
			}
		}

		private void ActionOpen() {
			Debug.Log("Action open");
			// Only logs for a tile; no other type reacts to the open button.
			if (look.lookedAtObject != null) {
				if (look.lookedAtObject.IsType(InteractiveType.Tile)) {
					Debug.Log("Turn tile");
				}
			}
		}

		private void ActionClose() {
			// unused
		}

		/// <summary>
		/// Only writes log lines for buttons with no mapped action.
		/// </summary>
		private void TestUnmappedButtons() {
			if (leftTrigger) {
				Debug.Log("Test Button 4: Trigger Left");
			}

			if (rightTrigger) {
				Debug.Log("Test Button 5: Trigger Right");
			}

			if (testButton0) {
				Debug.Log ("Test Button 0");
			}

			if (testButton3) {
				Debug.Log ("Test Button 3");
			}

			if (startButton) {
				Debug.Log("Start");
			}

			if (backButton) {
				Debug.Log("Back");
			}

			if (dpadLeft) {
				Debug.Log("DPad left");
			}
			if (dpadRight) {
				Debug.Log("DPad right");
			}
			if (dpadUp) {
				Debug.Log("DPad up");
			}
			if (dpadDown) {
				Debug.Log("DPad down");
			}

			if (testButton7) {
				Debug.Log("Menu");
			}
		}

		void OnControllerColliderHit (ControllerColliderHit hit)
		{
			Rigidbody body = hit.collider.attachedRigidbody;
		}
	}
}
