using UnityEngine;
using System.Collections.Generic;


namespace RecyclingIsMurder
{
    public class Dresser : Interactive, IInteractive
    {
        // Stäng/Öppna
        public bool closeDoor;
        bool isClosed;

        // Höjd
        public float closed;
        public float opened;

        // Hur snabbt dörren ska stängas/öppnas
        public float openSpeed = 90f;

        // Lista på items som vi har i containern
        public List<ICollectible> collectibles;

        // Animeringune
        private Animator anim;
        /// <summary>
        /// The hashes are computed once per instance so SetTrigger avoids string lookups on each
        /// call.
        /// </summary>
        private int DoorOpen = Animator.StringToHash("DresserOpen");
        private int DoorClose = Animator.StringToHash("DresserClose");

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        // Startar upp variabler i basklassen
        protected override void Setup()
        {
            base.Setup();

            // Animation
            anim = GetComponent<Animator>();

            // Plocka ut de interaktiva children som klassen styr
            IInteractive left = transform.FindChild("Prop_Cupboard_Door_Left_01").GetComponent<IInteractive>();

            // The check covers a child without an IInteractive. A missing child makes the line
            // above throw before this point.
            if (left != null)
            {
                // Registers the doors in the base-class children list of this dresser.
                children.Add(left);
            }

            IInteractive right = transform.FindChild("Prop_Cupboard_Door_Right_01").GetComponent<IInteractive>();

            if (right != null)
            {
                children.Add(right);
            }
        }

        // Aktivera dörren
        public override void Activate()
        {
            isClosed = !isClosed;

            // Activate always fires the open trigger, whatever isClosed holds.
            anim.SetTrigger(DoorOpen);
        }

        // Stäng dörren
        public override void Deactivate()
        {
            // A trigger stays set until an animator transition consumes it.
            anim.SetTrigger(DoorClose);
        }
    }
}
