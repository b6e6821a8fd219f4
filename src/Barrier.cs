/*
 * Drives a barrier door through an Animator bool named Closed, setting it from the inherited
 * isClosed flag at setup and on every open or close. Lock and Unlock flip the inherited locked
 * flag and update the optional status lamp, and Unlock also calls the inherited Activate.
 */
using UnityEngine;
using RecyclingIsMurder;

namespace RecyclingIsMurder
{
    public class Barrier : Door, ILock, IActive
    {
        // Statuslampa
        public StatusLight openLight;

        // Animationshanterare
        private Animator anim;

        private void Start()
        {
            Setup();
        }

        // Startar upp variabler i basklassen
        protected void Setup()
        {
            base.Setup();

            // Setup must run before OpenDoor or CloseDoor, because both use anim without a null
            // check.
            anim = GetComponent<Animator>();
            anim.SetBool("Closed", isClosed);
        }

        // Stänger luckan
        public override void Lock()
        {
            locked = true;

            if (openLight)
            {
                openLight.SetOff();
            }
        }

        // Öppnar luckan
        public void Unlock()
        {
            locked = false;

            Activate();

            if (openLight)
            {
                openLight.SetClosed();
            }
        }

        // Startar animation för att öppna
        protected override void OpenDoor()
        {
            isClosed = false;
            anim.SetBool("Closed", isClosed);
            PlayAudioOpen();
        }

        // Startar animation för att stänga
        protected override void CloseDoor()
        {
            isClosed = true;
            anim.SetBool("Closed",isClosed);
            PlayAudioClose();
        }
    }
}
