using UnityEngine;
using UnityEngine.EventSystems;

namespace RecyclingIsMurder
{
	/// <summary>
	/// Casts a ray from the camera every frame, updating menu selection, the focused interactive,
	/// and the reach indicators.
	/// </summary>
	public class Look : MonoBehaviour {
		// events
		public delegate void FocusChange(GameObject target);
		/// <summary>
		/// Subscribers receive the new focus target, or null when the gaze leaves interactive
		/// objects.
		/// </summary>
		public static FocusChange focusChange;

		// raycast
		private RaycastHit hit;

		// focused objects
		public GameObject objectInFocus;
		private GameObject lastObjectInFocus;

		//hit and selection indicators
		private GameObject hitIndicator;
		private GameObject focusIndicator;
		private GameObject reachableIndicator;
		private GameObject notReachableIndicator;

		//Selected Object
		public IInteractive lookedAtObject;
		private IInteractive lastLookedAtObject;

		// Menu
		public string menuItem;
		
		// controller script
		private Controller controller;

		// hands
		private Hand rightHand;
		private Hand leftHand;

		public Drawer drawer;

		private Drawer lastDrawer;
		private Menu menu;


		// Use this for initialization
		void Start () {
			controller = transform.parent.GetComponent<Controller>();
			rightHand = controller.rightHand.GetComponent<Hand>();
			leftHand = controller.leftHand.GetComponent<Hand>();
			GameObject prefab = Resources.Load("P_ReachableIndicator") as GameObject;
			reachableIndicator = Instantiate(prefab);
			reachableIndicator.SetActive(false);
			prefab = Resources.Load("P_NotReachableIndicator") as GameObject;
			notReachableIndicator = Instantiate(prefab);
			notReachableIndicator.SetActive(false);
			focusIndicator = reachableIndicator;
			prefab = Resources.Load("P_HitIndicator") as GameObject;
			hitIndicator = Instantiate(prefab);
			hitIndicator.SetActive(true);
			menu = GameObject.FindGameObjectWithTag("Menu").GetComponent<Menu>();
		}
		
		// Update is called once per frame
		private void Update() {
			FindLookedAtObject();
		}

		private GameObject IsInteractive(RaycastHit hit) {
			
			// retrieve interactive objects, if an object has the interface
			lookedAtObject = hit.collider.GetComponent< IInteractive >();

			// check if there is a focused object
			if (lookedAtObject != null) {
				// set the looked at object as focused object
				objectInFocus = hit.transform.gameObject;

				// check if the last focused object is not the same and focus changed
				if ( lastLookedAtObject != lookedAtObject ) {
					// notify focus change
					// focus change if there is an object as a target
					if (objectInFocus != null) {
						Debug.Log( "Focus change with focused object on " + transform + ", focus on " + objectInFocus );

						// invoke Focus change with the focused object as the target
						if( focusChange != null )
							focusChange( objectInFocus );
					}

					Debug.Log("New looked at object found: " + lookedAtObject);
					// set new looked at object to selected
					lookedAtObject.Highlight(HighlightMode.Selected);

					// if there is a previous selected object, reset it to nothing
					if (lastLookedAtObject != null) {
						lastLookedAtObject.Highlight(HighlightMode.None);
					}
					lastLookedAtObject = lookedAtObject;
				}
			}
			// focus change if there is no valid target
			else {
				// reset values
				objectInFocus = null;
				if (lastLookedAtObject != null) {
					lastLookedAtObject.Highlight(HighlightMode.None);
				}
				lastLookedAtObject = null;

				// notify focus change
				if( focusChange != null ) {
					// With no interactive hit this fires every frame while subscribers exist.
					Debug.Log( "Focus change without focused object on " + transform );
					focusChange( objectInFocus );
				}
			}

			// invoke delegate, if an object has been found with an interface
			return objectInFocus;
		}
		
		private void FindLookedAtObject() {
			Debug.DrawRay(transform.position, transform.forward * 5, Color.green);

			if (Physics.Raycast(transform.position, transform.forward, out hit)) {
				if(hit.collider.gameObject.tag == "MenuItem") {
					if (Game.log)
					{
						Debug.Log("Hit on " + hit.collider.gameObject.name);
					}
					menuItem = hit.collider.gameObject.name;
					EventSystem.current.SetSelectedGameObject(hit.collider.gameObject);
					Button button = hit.collider.GetComponent<Button>();
				}
				else
				{
					menuItem = null;
				}

				hitIndicator.transform.position = hit.point;
	
				// technically the following code doesn't look at the object, it looks at the hit (which could be anywhere on the terrain)
				objectInFocus = IsInteractive(hit);
			} else {
				// With no hit the indicator parks at the origin and nothing stays in focus.
				hitIndicator.transform.position = Vector3.zero;
				objectInFocus = null;
				lookedAtObject = null;
				if (lastLookedAtObject != null) {
					lastLookedAtObject.Highlight(HighlightMode.None);
				}
				lastLookedAtObject = null;
			}

			if (objectInFocus != null)
			{
				// An object counts as reachable when either hand can reach it.
				bool inRange = rightHand.IsInRange(objectInFocus.transform) || leftHand.IsInRange(objectInFocus.transform);

				reachableIndicator.gameObject.SetActive(inRange);
				notReachableIndicator.gameObject.SetActive(!inRange);
				if(inRange) {
					notReachableIndicator.transform.position = Vector3.zero;
					focusIndicator = reachableIndicator;
				} else {
					reachableIndicator.transform.position = Vector3.zero;
					focusIndicator = notReachableIndicator;
				}

				if (lastObjectInFocus != objectInFocus)
				{
					focusIndicator.transform.position = objectInFocus.transform.position;
					// lastObjectInFocus receives the indicator, not the object, so this comparison
					// is true again on every following frame.
					lastObjectInFocus = focusIndicator;
					focusIndicator.gameObject.SetActive(true);
					if (inRange)
					{
						CheckAndOpenDrawer(objectInFocus);
					}
				}

			}
			else
			{
				focusIndicator.gameObject.SetActive(false);
				lastObjectInFocus = null;
                drawer = null;
                lastDrawer = null;
            }
		}
		private void CheckAndOpenDrawer(GameObject objectInFocus)
        {
			Drawer newDrawer = objectInFocus.GetComponent<Drawer>();
            if (newDrawer != null)
            {
                if (newDrawer != lastDrawer)
                {
                    drawer = newDrawer;
					lastDrawer = drawer;
				}
            }
            else
            {
                drawer = null;
                lastDrawer = null;
            }

		}
	}
}
