using UnityEngine;
using System.Collections.Generic;
using RecyclingIsMurder;

namespace RecyclingIsMurder
{
    /// <summary>
    /// Opens and closes through the "Closed" animator bool. The outer box collider is off while
    /// open.
    /// </summary>
    public class Drawer : Interactive, IInteractive, IContainer
    {
        // Stäng/Öppna Debug
        public bool openDrawer;
        bool lastOpenDrawer;

        // Handtaget som ska stängas/öppnas
        public Transform handle;

        // Hur snabbt dörren ska stängas/öppnas
        public float openSpeed = 15f;

        // Lista på items som vi har i containern
        public List<ICollectible> collectibles;

        // Ljud vid öppning och stängning
        AudioSource audioOpen;
        AudioSource audioClose;

        // Animeringune
        private Animator anim;
        private BoxCollider outerCollider;

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        // Startar upp variabler i basklassen
        protected override void Setup()
        {
            base.Setup();

            // Ljud
            audioOpen = GetComponent<AudioSource>();
            // Both fields take the same AudioSource, so opening and closing play the same clip.
            audioClose = GetComponent<AudioSource>();

            // Animation
            anim = GetComponent<Animator>();
            // lastOpenDrawer is copied next, so the starting value of openDrawer triggers nothing.
            outerCollider = GetComponent<BoxCollider>();

            // Set last state
            lastOpenDrawer = openDrawer;

            // Set handle to own transform
            if (handle == null)
            {
                handle = transform;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Toggling openDrawer in the inspector only has an effect in test mode.
            if (Game.testMode)
            {
                TestOpenWithKeyboard();
            }
        }

        // Öppna och stäng med tangentbordet (test)
        void TestOpenWithKeyboard()
        {
            if (Input.GetKeyDown(KeyCode.O))
            {
            }

            // Acts only on a change of the flag, not on its value, so each toggle runs once.
            if (openDrawer != lastOpenDrawer)
            {
                lastOpenDrawer = openDrawer;

                if (openDrawer)
                {
                    OpenDrawer();
                }
                else
                {
                    CloseDrawer();
                }
            }
        }

        void OpenDrawer()
        {
            Debug.Log("Open drawer called on " + transform.name);

            // öppna luckan med animation
            anim.SetBool("Closed", false);
            audioOpen.Play();
            // A disabled collider gets no raycast hits, so while open, rays can reach colliders
            // behind it.
            outerCollider.enabled = false;
        }

        void CloseDrawer()
        {
            Debug.Log("Close drawer called on " + transform.name);

            // stäng luckan med animation
            anim.SetBool("Closed", true);
            audioClose.Play();
            outerCollider.enabled = true;
        }

        // Aktivera dörren
        public override void Activate()
        {
            // Activate always opens and Deactivate always closes. Neither checks the current
            // state, so repeating a call plays the sound again.
            OpenDrawer();
        }

        // Öppna / Stäng dörren
        public override void Deactivate()
        {
            CloseDrawer();
        }

        public bool AddItem(ICollectible item)
        {
            return false;
        }

        public bool DropItem(ICollectible item)
        {
            return false;
        }

        public List<ICollectible> ListItems()
        {
            // Returns the list itself, so callers' changes affect this drawer.
            return collectibles;
        }

        public override GameObject GetGameObject()
        {
            return this.gameObject;
        }

    }
}
