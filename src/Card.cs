/*
 * Makes a card collectible. Activate reparents it to the player's active hand at a fixed local
 * pose, adds it to the controller's inventory and plays the hand's grab sound. Deactivate detaches
 * it, restores the world pose recorded in Setup and removes it from the inventory. Setup must run
 * before either call, since it finds the object tagged "Player" and stores the pose to return to.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Card : Interactive, IInteractive, ICollectible
    {

        public TileType tileType;

        private Vector3 defaultPosition, holdPosition;
        private Quaternion defaultRotation, holdRotation;
        private Controller controller;

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        protected override void Setup()
        {
            base.Setup();
            controller = GameObject.FindGameObjectWithTag("Player").GetComponent<Controller>();

            defaultPosition = transform.position;
            defaultRotation = transform.rotation;
            // The hold pose is local to the hand: 0.1 along the hand's z axis, tilted by fixed
            // Euler angles.
            holdPosition = new Vector3(0, 0, 0.1f);
            holdRotation = Quaternion.Euler(90f, 10f, 45f);
        }

        public override void Activate()
        {
            Debug.Log("Card activated");
            GameObject hand = controller.activeHand;
            transform.parent = hand.transform;
            
            transform.localPosition = holdPosition;
            transform.localRotation = holdRotation;

            controller.inventory.Add(gameObject);

            hand.GetComponent<Hand>().PlayGrabSound();
        }

        public override void Deactivate()
        {
            Debug.Log("Card deactivated");
            // Unparented, so the stored world pose applies as the local one.
            transform.parent = null;

            transform.localPosition = defaultPosition;
            transform.localRotation = defaultRotation;

            controller.inventory.Remove(gameObject);
        }
    }
}
