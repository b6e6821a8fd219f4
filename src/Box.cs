/*
 * Toggles a box between open and closed on each activation, driving the Animator's "Open" bool and
 * turning the BoxCollider off while open, so the collider only blocks when closed; Deactivate
 * forces the closed state.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Box : Interactive, IInteractive
    {
        private Animator anim;
        [SerializeField]
        private bool opened;
        private BoxCollider boxCollider;
        
        // Use this for initialization
        void Start()
        {
            Setup();
        }

        protected override void Setup()
        {
            base.Setup();
            anim = GetComponent<Animator>();
            boxCollider = GetComponent<BoxCollider>();
        }

        public override void Activate()
        {
            // The state flips first so the animator and the collider below both read the new
            // value; e.g. closed becomes opened = true, collider off.
            opened = !opened;

            anim.SetBool("Open", opened);
            boxCollider.enabled = !opened;
            Debug.Log("Box: toggle open: " + opened);
        }

        /// <summary>
        /// Always closes, whatever the current state, so the next Activate opens.
        /// </summary>
        public override void Deactivate()
        {
            opened = false;
            anim.SetBool("Open", false);
            boxCollider.enabled = true;
            Debug.Log("Box: open");
        }
    }
}
