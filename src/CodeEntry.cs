/*
 * Checks a row of code fields against a stored number sequence. On a full match it marks itself
 * solved, locks every field, shows the open status and starts the inherited unlock and trigger
 * coroutines with their delays. On a miss it blinks the status.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class CodeEntry : Lock, ILock {
		public int[] codes;
		public CodeField[] codeFields;
		
		private bool lastSolved;
		public bool active;

		private Wire wire;

		private AudioSource audioSelect;

		// Use this for initialization
		void Start () {
			base.Setup();
			Setup();
		}

		private void Setup()
		{
			StatusSetClosed();
			lastSolved = solved;
		}

		public bool Compare() {
			Debug.Log(string.Format("CodeEntry: compare called"));
            bool matches = true;

			// The loop never stops early, so every wrong field is logged, and codeFields needs at
			// least codes.Length entries. Example: codes {3,1} against fields {3,2} fails at index
			// 1.
			for (int i = 0; i < codes.Length; i++) {
				if (codeFields[i].currentValue != codes[i]) {
                    Debug.Log(string.Format("Checked field {0}: {1} - {2}", i, codeFields[i].currentValue, codes[i]));
                    matches = false;
				}
			}
			if (matches)
			{
                Debug.Log("Fields match code");
                solved = true;
				LockFields();
				StatusSetOpen();

				// activate connected objects
				StartCoroutine(UnlockTargets(unlockDelay));
				StartCoroutine(ActivateTargets(triggerDelay));
			}
			else
            {
                Debug.Log("Fields don't match code");
                solved = false;
				StatusBlink();
			}
            return solved;
		}
		
		public void Lock() {
			active = false;
			StatusSetOff();
		}

		public void Unlock() {
			active = true;
			openLight.SetClosed();
			StatusSetClosed();
		}

		private void LockFields() {
			for (int i = 0; i < codeFields.Length; i++) {
				codeFields[i].LockFields();
			}
		}
	}
}
