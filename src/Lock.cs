/*
 * A base lock: a press searches the player's inventory for a key whose KeyType is in matchingKeys.
 * On a match it takes the key, sets the status light to open and starts two coroutines. After
 * unlockDelay seconds one calls Unlock on each resolved ILock target, and after triggerDelay
 * seconds the other calls Activate on each resolved IActive target. Setup resolves those
 * interfaces once, so target lists changed later are not seen. Subclasses hook in through
 * UnlockPreparation and LockPreparation, and with destroyKeyOnUnlock off the matched key is kept
 * in acceptedKey for them instead of being destroyed.
 */
using UnityEngine;
using System.Collections;

namespace RecyclingIsMurder
{
    public class Lock : Interactive
    {
        /// <summary>
        /// Found by the object name "Character" in Setup; its inventory is the list that
        /// CheckInventory searches and removes keys from.
        /// </summary>
        protected Controller controller;

        public StatusLight openLight;
        //Shows whether the panel is solved
        public bool solved = false;
        public bool lockAfterSolve = false;

        // Method vars
        protected GameObject acceptedKey;
        public Transform keySlot;
        public KeyType[] matchingKeys;
        // Destroy after use?
        public bool destroyKeyOnUnlock = true;
            
        // Unlocks active GameObjects
        public GameObject[] unlockTargets;
        public float unlockDelay;
        protected ILock[] openTargets;
        // Activates Lerping Controllers
        public GameObject [] triggerTargets;
        public float triggerDelay;
        protected IActive[] activateTargets;

        protected IEnumerator coroutine;

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        protected override void Setup()
        {
            base.Setup();
            controller = GameObject.Find("Character").GetComponent<Controller>();

            // Each array is sized to its inspector list. A target without the interface leaves a
            // null entry, which is logged here and is met again when the coroutines call it.
            openTargets = new ILock[unlockTargets.Length];
            for (int i = 0; i < unlockTargets.Length; i++ )
            {
                openTargets[i] = unlockTargets[i].GetComponent<ILock>();
                if (openTargets[i] == null)
                {
                    Debug.LogErrorFormat("UnlockTarget {0} is missing component ILock", unlockTargets[i]);
                }
            }

            activateTargets = new IActive[triggerTargets.Length];
            for (int i = 0; i < triggerTargets.Length; i++)
            {
                activateTargets[i] = triggerTargets[i].GetComponent<IActive>();
                if (activateTargets[i] == null)
                {
                    Debug.LogErrorFormat("TriggerTarget {0} is missing component IActive", triggerTargets[i]);
                }
            }
        }

        public override void Activate()
        {
            // Logic
            if (CheckInventory())
            {
                // Unlocked
                UnlockPreparation();

                if (openLight != null)
                {
                    openLight.SetOpen();
                }
                
                // Both coroutines start together and each counts its own delay from this press;
                // with unlockDelay 1 and triggerDelay 2, targets unlock at 1 s and activate at 2
                // s.
                StartCoroutine(UnlockTargets(unlockDelay));
                StartCoroutine(ActivateTargets(triggerDelay));
                Debug.Log("Unlocked");
            }
            else
            {
                // Locked
                if (openLight != null)
                {
                    openLight.Blink();
                }
            }
        }

        protected IEnumerator ActivateTargets(float duration)
        {
            yield return new WaitForSeconds(duration);

            foreach (IActive gob in activateTargets)
            {
                // A null entry left by Setup throws here. Catching it logs the error and moves on,
                // so the remaining targets still activate.
                try
                {
                    gob.Activate();
                }
                catch (System.NullReferenceException)
                {
                    Debug.LogErrorFormat("Lock: no activate target found. Target count: {0}", activateTargets.Length);
                }
            }
        }

        // Unlock targets in sequence
        protected IEnumerator UnlockTargets(float duration)
        {
            yield return new WaitForSeconds(duration);

            foreach (ILock script in openTargets)
            {
                try
                {
                    script.Unlock();
                }
                catch (System.NullReferenceException)
                {
                    Debug.LogErrorFormat("Lock: no unlock target found. Target count: {0}", openTargets.Length);
                }
            }
        }

        /// <summary>
        /// Runs the subclass lock hook and calls SwitchLight(false) on the status light; solved is
        /// left unchanged.
        /// </summary>
        public override void Deactivate()
        {
            LockPreparation();
            if (openLight != null)
            {
                openLight.SwitchLight(false);
            }

        }

        public override Transform GetGrip()
        {
            return keySlot;
        }
            
        protected bool CheckInventory()
        {
            bool found = false;
            GameObject usedKey = null;
            // The loop never breaks, so when several inventory keys match, the last match in
            // inventory order is the one used. An empty inventory or an empty matchingKeys returns
            // false.
            foreach (GameObject g in controller.inventory)
            {
                Key key = g.GetComponent<Key>();
                if (key != null)
                {
                    foreach (KeyType match in matchingKeys)
                    {
                        if (key.keyType == match)
                        {
                            found = true;
                            usedKey = g;
                        }
                    }
                }
            }
            if (found)
            {
                // The key leaves the inventory before it is destroyed or handed over as
                // acceptedKey, so a later CheckInventory won't find it again.
                controller.inventory.Remove(usedKey);
                // Small lock
                if (destroyKeyOnUnlock)
                {
                    Destroy(usedKey);
                }
                // Keycard lock
                else
                {
                    acceptedKey = usedKey;
                }
            }

            return found;
        }

        // Methods that derived locks can override
        protected virtual void UnlockPreparation()
        {

        }

        protected virtual void LockPreparation()
        {
            
        }

        protected IEnumerator WaitForClose(float duration)
        {
            yield return new WaitForSeconds(duration);
        }   

        #region Light Status Methods
        /// <summary>
        /// These helpers use Unity's object truth test, so a destroyed light counts as absent.
        /// </summary>
        protected void StatusSwitchLight()
        {
            if (openLight)
            {
                openLight.SwitchLight(true);
            }
        }

        protected void StatusBlink()
        {
            if (openLight)
            {
                openLight.Blink();
            }
        }

        protected void StatusSetOpen()
        {
            if (openLight)
            {
                openLight.SetOpen();
            }
        }

        protected void StatusSetClosed()
        {
            if (openLight)
            {
                openLight.SetClosed();
            }
        }
        protected void StatusSetOff()
        {
            if (openLight)
            {
                openLight.SetOff();
            }
        }
        #endregion
    }
}
