using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// A pickable key that is parented to the active hand while held and returns to its start pose
    /// when released.
    /// </summary>
    public class Key : Interactive, ICollectible
    {
        public KeyType keyType;

        Vector3 defaultPosition;
        Quaternion defaultRotation;

        Vector3 holdPosition;
        Quaternion holdRotation;

        Controller controller;

        private void Start()
        {
            Setup();

            // Needs a scene object named "Character" carrying a Controller.
            controller = GameObject.Find("Character").GetComponent<Controller>();
            // World pose is saved at start so Deactivate can restore it after unparenting.
            defaultPosition = transform.position;
            defaultRotation = transform.rotation;

            holdPosition = new Vector3(0, 0, .1f);
            holdRotation = Quaternion.Euler(90, 10, 45);
        }

        public override void Activate()
        {
            Debug.Log("Key activated");

            // Set Key as child of hand
            GameObject activeHand = controller.activeHand;
            transform.parent = activeHand.transform;

            // Set after reparenting, so these values are relative to the hand.
            transform.localPosition = holdPosition;
            transform.localRotation = holdRotation;

            controller.inventory.Add(this.gameObject);

            activeHand.GetComponent<Hand>().PlayGrabSound();

        }

        public override void Deactivate()
        {
            Debug.Log("Key deactivated");
            // After unparenting, local values are world values, so the key returns to its saved
            // world pose.
            transform.parent = null;

            transform.localPosition = defaultPosition;
            transform.localRotation = defaultRotation;

            controller.inventory.Remove(this.gameObject);
        }
    }
}
