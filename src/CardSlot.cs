/*
 * Rotates a slot tile a quarter turn when the slot is activated with a card under its first child.
 * CheckCardSlot advances startRotation modulo 4 and toggles the linked conveyor's manualTurn flag.
 * Update then sets the slot's z rotation from startRotation every frame. The lerped y rotation
 * runs only while turning is true.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class CardSlot : Interactive, IInteractive
    {
        public int myIndex;
        [Range(0, 3)]
        public int startRotation;
        private int discreteRotation;
        /// <summary>
        /// storedStartRotation starts at 0, so a nonzero startRotation triggers TurnRight on the
        /// first Update.
        /// </summary>
        private int storedStartRotation;

        public float turnSpeed = 5f;

        private float baseRotation, currentRotation, stepRotation;
        private bool turning;

        public bool fixedTile;

        public GameObject controlledTileGO;
        private Tile controlledTile;
        private ConveyorMove conveyor;
        
	    // Use this for initialization
	    void Start ()
        {
            Setup();
            if (controlledTileGO != null)
            {
                // The conveyor is only looked up when a tile is assigned; CheckCardSlot skips the
                // manualTurn toggle while this stays null.
                conveyor = controlledTileGO.GetComponent<ConveyorMove>();
            }
	    }

        protected override void Setup()
        {
            base.Setup();

            discreteRotation = startRotation;
            baseRotation = discreteRotation * 90f;
            currentRotation = baseRotation;
            // stepRotation begins at the current y angle, so the lerp in Update eases from where
            // the slot stands rather than from zero.
            stepRotation = transform.localRotation.eulerAngles.y;
        }
	
	    // Update is called once per frame
        void Update()
        {
            // The z angle is rewritten every frame from startRotation, e.g. startRotation 3 gives
            // -270 degrees; x and y keep their current values.
            transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, -startRotation * 90f);

            if (storedStartRotation != startRotation)
            {
                storedStartRotation = startRotation;
                TurnRight();
            }


            if (turning)
            {
                // Eases toward currentRotation until within one degree, then snaps to it and
                // stops, so the motion ends exactly on the target.
                if (stepRotation <= currentRotation - 1)
                {
                    stepRotation = Mathf.Lerp(stepRotation, currentRotation, turnSpeed * Time.deltaTime);
                }
                else
                {
                    stepRotation = currentRotation;
                    turning = false;
                }

                transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, stepRotation, transform.rotation.eulerAngles.z);
            }
        }

        private void CheckCardSlot()
        {
            if (transform.childCount > 0)
            {
                // Expected layout: a snap child at index 0 whose own first child holds the Card;
                // any other layout leaves the slot unchanged.
                Transform cardSnap = transform.GetChild(0);
                if (cardSnap != null && cardSnap.childCount > 0)
                {
                    Card cardInSlot = cardSnap.GetChild(0).gameObject.GetComponent<Card>();
                    if (cardInSlot != null)
                    {
                        Debug.Log("CardSlot: found card in slot");
                        if (!fixedTile)
                        {
                            // Wraps 3 back to 0; Update picks up the new value on the next frame.
                            startRotation = (startRotation + 1) % 4;

                            if (conveyor != null)
                            {
                                conveyor.manualTurn = !conveyor.manualTurn;
                            }
                        }
                        else
                        {
                            Debug.Log("CardSlot: Tile cannot be turned");
                        }
                    }
                }
            }
        }

        public override void Activate()
        {
            Debug.Log("Cardslot activated");
            CheckCardSlot();
        }

        public override void Deactivate()
        {
            Debug.Log("Cardslot deactivated");
        }

        public void TurnRight()
        {
            // (4 - startRotation) % 4 mirrors the step, e.g. 1 gives 270 degrees and 0 gives 0.
            transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, ((4 - startRotation) % 4) * 90f);
        }
    }
}
