/*
 * A puzzle button that opens its targets only once its solved flag is set, and never looks at the
 * player's inventory the way the base lock does. Solved is usually set through Unlock, reached via
 * ILock from another lock's UnlockTargets, which also turns the status light to closed. After
 * that, Activate shows the open light, plays the optional click and starts the inherited delayed
 * unlock and trigger coroutines. While the button is unsolved, a press only blinks the light.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Button : Lock, ILock
    {
        AudioSource audioClick;

        private void Start()
        {
            Setup();
        }

        protected override void Setup()
        {
            // base.Setup fills openTargets and activateTargets, which the coroutines started in
            // Activate walk, so it has to run before anything else here.
            base.Setup();
            audioClick = GetComponent<AudioSource>();

            if(openLight != null)
            {
                if (!solved)
                {
                    openLight.SetOff();
                }
                else
                {
                    openLight.SetClosed();
                }
            }
        }
        
        // Activate when you look and press
        public override void Activate()
        {
            Debug.Log(string.Format("Button {0} activated", transform.name));

            // Logic
            if (solved)
            {
                // Unlocked
                if (openLight != null)
                {
                    openLight.SetOpen();
                }
                if(audioClick != null)
                {
                    audioClick.Play();
                }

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

        public void Lock()
        {

        }

        /// <summary>
        /// Marks the button solved, so the next press opens its targets.
        /// </summary>
        public void Unlock()
        {
            solved = true;
            if (openLight != null)
            {
                openLight.SetClosed();
            }
        }
    }
}
