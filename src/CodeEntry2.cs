/*
 * Code lock built directly on MonoBehaviour. Start resolves the ILock component of each target,
 * draws the parent Wire to the first target and locks itself. Compare checks the fields, opens the
 * door on a match and sets the light. Update watches solved and, once it turns true, unlocks every
 * target and pulses the wire.
 */
using UnityEngine;
using System;

namespace RecyclingIsMurder
{
	public class CodeEntry2 : MonoBehaviour, ILock {
		public int[] codes;
		public CodeField[] codeFields;
		public StatusLight openLight;
		public bool solved;
		private bool lastSolved;

		public DoorSlideUp door;

		public bool active;

		public GameObject[] targets;
		private ILock[] openTargets;

		private Wire wire;
		
		// Use this for initialization
		void Start () {
			openLight.currentState = StatusLightState.Off;
			openLight.SetClosed();
			openLight.CheckState();
			lastSolved = solved;

			// initiate open targets and get the ILock component, if there are doors or wires connected
			openTargets = new ILock[targets.Length];
			for (int i = 0; i < targets.Length; i++) {
				// get target component
				openTargets [i] = targets [i].GetComponent<ILock> ();

				// debug log
				if (openTargets [i] == null) {
					Debug.LogErrorFormat ("Target {0} is missing component ILock", targets [i]);
				}
			}
			// Starts inactive with the light off until Unlock is called.
			Lock();

			wire = transform.parent.gameObject.GetComponent<Wire>();
			if(wire !=null && targets.Length > 0)
			{
				wire.SetEndPoints(transform.position, targets[0].transform.position);
			}
		}
		
		// Update is called once per frame
		void Update () {
			// Fires on the first rise of solved only. lastSolved is only ever set to true, so a
			// later false-then-true change, or solved already true at Start, never unlocks the
			// targets again.
			if (solved && lastSolved != solved) {
				lastSolved = solved;
				openLight.SwitchLight(true);
				foreach(ILock target in openTargets) {
					// Targets without an ILock left null entries in Start; the catch logs each of
					// them and lets the loop go on to the rest.
					try {
						target.Unlock();
					} catch(NullReferenceException e) {
						Debug.LogErrorFormat("CodeEntry: no next target found in {0}. Target count: {1}",transform.parent.parent.parent.name,openTargets.Length);
					}
				}
				if (wire != null)
				{
					wire.Pulse();
				}
			}
		}

		public bool Compare() {
			bool matches = true;

			for (int i = 0; i < codes.Length; i++) {
				if (codeFields[i].currentValue != codes[i]) {
					matches = false;
				}
			}
			if (matches) {
				solved = true;
				LockFields();
				door.isClosed = false;
			} else {
				solved = false;
			}
			openLight.SwitchLight(solved);
			return solved;
		}

		public void Lock() {
			active = false;
			openLight.SetOff();
		}

		public void Unlock() {
			active = true;
			openLight.SetClosed();
		}

		private void LockFields() {
			for (int i = 0; i < codeFields.Length; i++) {
				codeFields[i].LockFields();
			}
		}
	}
}
