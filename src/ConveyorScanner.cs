/*
 * Scans each payload as it passes the centre of the linked ConveyorMove. A Key whose type is in
 * switchingKeys sets conveyorSwitch's rotationStep to that type's index and can halt the matching
 * belt. Every triggerAtCount-th scan checks the key against matchingKeys and flashes the light
 * green or red. A run of matches as long as matchingKeys unlocks the ILock targets and activates
 * the IActive targets after their delays, while a miss resets the run. Setup resolves the targets;
 * one without the component is logged, and later calls to it are caught and logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RecyclingIsMurder
{
    public class ConveyorScanner : Conveyor
    {

        public ConveyorMove conveyorMove;
        private float pushSpeed = 1f;
        [Range(1, 10)]
        public int triggerAtCount = 1;
        public float flashDuration = 0.25f;

        public Light scannerLight;

        public StatusLight openLight;
        
        public ConveyorMove conveyorSwitch;

        public ConveyorMove[] conveyorsStopped;
        
        private Vector3 pushStart, pushTarget;

        /// <summary>
        /// Length of the current run of matching trigger scans; any miss resets it to 0.
        /// </summary>
        public int matchedKeys;
        public KeyType[] switchingKeys;
        public KeyType[] matchingKeys;
      
        private int matchIndex;
        public int currentCount;

        public GameObject[] unlockTargets;
        public float unlockDelay;
        protected ILock[] openTargets;

        public GameObject[] triggerTargets;
        public float triggerDelay;
        protected IActive[] activateTargets;

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        protected void Setup()
        {
            base.Setup();
            if (conveyorMove != null)
            {
                conveyorMove.atcenter += Scan;
                Debug.Log(string.Format("Scanner {0} connected to {1}", transform.name, conveyorMove.gameObject.name));
            }

            scannerLight.enabled = false;

            if (openLight != null)
            {
                openLight.SetClosed();
            }

            // These arrays match the GameObject lists in length so indices line up, with null
            // where a component is missing.
            openTargets = new ILock[unlockTargets.Length];
            for (int i = 0; i < unlockTargets.Length; i++)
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

        private void Scan()
        {
            currentCount++;
            var payLoad = conveyorMove.payload;
            Key key = null;
            if (payLoad != null)
            {
                key = payLoad.GetComponent<Key>();
                if(key != null && conveyorSwitch != null)
                {
                    // Every matching entry applies, so if a key type appears twice, the last index
                    // wins.
                    for (int i = 0; i < switchingKeys.Length; i++)
                    {
                        if (switchingKeys[i] == key.keyType)
                        {
                            conveyorSwitch.rotationStep = i;

                            // conveyorsStopped is indexed like switchingKeys; a shorter array or a
                            // null entry halts nothing.
                            if(conveyorsStopped.Length > i && conveyorsStopped[i] != null)
                            {
                                conveyorsStopped[i].stopped = true;
                            }
                        }
                    }
                }
            }

            if (currentCount % triggerAtCount == 0)
            {
                bool match = false;
                // A payload with no Key, or no payload at all, counts as a miss.
                if (key != null)
                {
                    foreach (KeyType type in matchingKeys)
                    {
                        if (key.keyType == type)
                        {
                            match = true;
                        }
                    }
                }

                if (match)
                {
                    scannerLight.color = Color.green;
                    matchedKeys++;
                }
                else
                {
                    scannerLight.color = Color.red;
                    matchedKeys = 0;
                }
                

                Debug.Log(string.Format("Scanner {0} triggert at {1}", transform.name, currentCount));
                
                // E.g. with three matchingKeys, three matching trigger scans in a row open the
                // targets. A fourth match makes the count 4 and shows the warning, so opening
                // again needs a miss and a new full run. An empty matchingKeys opens on every
                // trigger scan.
                if(matchedKeys == matchingKeys.Length)
                {
                    if (openLight != null)
                    {
                        openLight.SetOpen();
                    }

                    StartCoroutine(UnlockTargets(unlockDelay));
                    StartCoroutine(ActivateTargets(triggerDelay));

                    Debug.Log("Opened");
                }
                else if (matchedKeys > 0) 
                {
                    if (openLight != null)
                    {
                        openLight.Warning();
                    }
                }
                else
                {
                    if (openLight != null)
                    {
                        openLight.SetClosed();
                    }
                }
                // Flashes on every trigger scan, after the colour has been chosen above.
                Flash();
            }
        }

        public void Flash()
        {
            StartCoroutine(Flashing());
        }

        IEnumerator Flashing()
        {
            Debug.Log(string.Format("ConveyorScanner: Flash on"));
            scannerLight.enabled = true;
            // The light is on only for flashDuration seconds, since Setup starts it disabled.
            yield return new WaitForSeconds(flashDuration);
            Debug.Log(string.Format("ConveyorScanner: Flash off"));
            scannerLight.enabled = false;
        }

        protected IEnumerator ActivateTargets(float duration)
        {
            // Waits out the delay first, then calls each target in array order.
            yield return new WaitForSeconds(duration);
            foreach (IActive target in activateTargets)
            {
                // A null entry left by Setup throws here and is logged, and the loop goes on to
                // the rest.
                try
                {
                    target.Activate();
                }
                catch (System.NullReferenceException)
                {
                    Debug.LogErrorFormat("Lock: no activate target found. Target count: {0}", activateTargets.Length);
                }
            }
        }

        protected IEnumerator UnlockTargets(float duration)
        {
            yield return new WaitForSeconds(duration);
            foreach (ILock target in openTargets)
            {
                try
                {
                    target.Unlock();
                }
                catch (System.NullReferenceException)
                {
                    Debug.LogErrorFormat("Lock: no unlock target found. Target count: {0}", openTargets.Length);
                }
            }
        }
    }
}
