/*
 * Positions and rotates one conveyor piece, either by firing Animator triggers when
 * Game.useAnimators is set or by moving basePart and movingPart and setting the rotation directly.
 * The ConveyorTransport on the same object holds the shared height and rotationStep, which MoveUp,
 * MoveDown and the turn methods update. Lift2 applies a height through fixed local y offsets and
 * restores the last rotation step. Setup needs that ConveyorTransport component and applies its
 * starting rotation step at once.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ConveyorAnimate : Conveyor
    {

        public Transform basePart, movingPart;
        private ConveyorTransport conveyorTransport;
        /// <summary>
        /// Remembers the step to return to after Hidden forces step 0.
        /// </summary>
        protected int lastRotationStep;

        /// <summary>
        /// MoveUp and MoveDown index this array by the int value of the current height, so its
        /// order sets the cycle: Hidden, Low, High, Turn, then back to Hidden.
        /// </summary>
        protected ConveyorHeight[] conveyorHeights = new ConveyorHeight[] { ConveyorHeight.Hidden, ConveyorHeight.Low, ConveyorHeight.High, ConveyorHeight.Turn};

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        protected void Setup()
        {
            base.Setup();
            conveyorTransport = GetComponent<ConveyorTransport>();
            // Recorded before Turn so that Lift2 can later return to the starting step.
            lastRotationStep = conveyorTransport.rotationStep;
            Turn(conveyorTransport.rotationStep);
        }

        public virtual void Lift2(ConveyorHeight height)
        {
            float target = 0;
            switch (height)
            {
                case ConveyorHeight.Hidden:
                    SetBasePart(-1f);
                    SetMovingPart(-0.4f);
                    // Hidden lowers the base by 1 and turns to step 0 without touching
                    // lastRotationStep, so the next visible height restores the earlier step.
                    Turn(0);
                    
                    break;
                case ConveyorHeight.Low:
                    SetBasePart(0f);

                    // Low, High and Turn differ only in movingPart's y: -0.4, 0 and 0.4.
                    target = -0.4f;
                    SetMovingPart(target);

                    Turn(lastRotationStep);
                    break;
                case ConveyorHeight.High:
                    SetBasePart(0f);

                    target = 0f;
                    SetMovingPart(target);

                    Turn(lastRotationStep);
                    break;
                case ConveyorHeight.Turn:
                    SetBasePart(0f);

                    target = 0.4f;
                    SetMovingPart(target);

                    Turn(lastRotationStep);
                    break;
            }
            Debug.Log(string.Format("Conveyor: Height set to {0} at {1}", height, target));
        }

        protected void SetMovingPart(float position)
        {
            movingPart.localPosition = new Vector3(movingPart.localPosition.x, position, movingPart.localPosition.z); 
        }

        protected void SetBasePart(float position)
        {
            basePart.localPosition = new Vector3(basePart.localPosition.x, position, basePart.localPosition.z);
        }

        /// <summary>
        /// With animators off, heights go through Lift2 and Turn takes one quarter step right.
        /// With animators, High fires no trigger, and Turn flips only between steps 0 and 1.
        /// </summary>
        public void Lift(ConveyorHeight height)
        {
            float target = 0;
            if (Game.useAnimators)
            {
                switch (height)
                {
                    case ConveyorHeight.Hidden:
                        anim.SetTrigger("Down");
                        break;
                    case ConveyorHeight.Low:
                        anim.SetTrigger("Up");
                        break;
                    case ConveyorHeight.High: //not used. mid level for now
                        
                        break;
                    case ConveyorHeight.Turn:
                        if (conveyorTransport.rotationStep == 0)
                        {
                            anim.SetTrigger("Turn Left");
                            conveyorTransport.rotationStep = 1;
                        }
                        else if (conveyorTransport.rotationStep == 1)
                        {
                            anim.SetTrigger("Turn Right");
                            conveyorTransport.rotationStep = 0;
                        }
                        break;
                }
            }
            else if (height == ConveyorHeight.Turn)
            {
                TurnRight();
            }
            else
            {
                Lift2(height);
            }
        }

        public void MoveUp()
        {
            if (Game.useAnimators)
            {
                anim.SetTrigger("Up");
            }
            else {
                var _currentHeight = (int)conveyorTransport.height;
                // Adding Length before the modulo keeps the result non-negative; e.g. up from Turn
                // (3) gives (3+1+4)%4 = 0, Hidden.
                _currentHeight = (_currentHeight + 1 + conveyorHeights.Length) % conveyorHeights.Length;
                Debug.Log(string.Format("Current height for {0} is {1}", transform.name, _currentHeight));

                conveyorTransport.height = conveyorHeights[_currentHeight]; 
                Lift2(conveyorTransport.height);

            }
        }

        public void MoveDown()
        {
            if (Game.useAnimators)
            {
                anim.SetTrigger("Down");
            }
            else {
                var _currentHeight = (int)conveyorTransport.height;
                // E.g. down from Hidden (0) gives (0-1+4)%4 = 3, Turn.
                _currentHeight = (_currentHeight - 1 + conveyorHeights.Length) % conveyorHeights.Length;
                Debug.Log(string.Format("Current height for {0} is {1}", transform.name, _currentHeight));
                

                conveyorTransport.height = conveyorHeights[_currentHeight];
                Lift2(conveyorTransport.height);
            }
        }

        public void Turn(float degree)
        {
            // Adds degree to the world y angle, wraps at 360 and rounds to whole degrees; e.g. 350
            // + 20 gives 10.
            float part = (transform.rotation.eulerAngles.y + degree) % 360;
            part = Mathf.Round(part);
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, part, transform.rotation.eulerAngles.z);
        }

        public void Turn(int rotationStep)
        {
            // Maps steps to local y angles with a half-turn offset: step 0 gives 180, 1 gives 270,
            // 2 gives 0 and 3 gives 90. The x and z angles come from movingPart, not from this
            // transform.
            float part = ((rotationStep + 2) % 4) * 90f;
            part = Mathf.Round(part);
            transform.localRotation = Quaternion.Euler(movingPart.localRotation.eulerAngles.x, part, movingPart.localRotation.eulerAngles.z);
        }

        public void TurnRight()
        {
            if (Game.useAnimators)
            {
                anim.SetTrigger("Turn Right");
                // In animator mode TurnRight always records step 0 and TurnLeft step 1, matching
                // the two-state flip in Lift.
                conveyorTransport.rotationStep = 0;
            }
            else
            {
                // Without animators the step cycles through 0..3; e.g. 3 wraps to 0, and
                // TurnLeft's +4 turns 0 - 1 into 3.
                conveyorTransport.rotationStep = (conveyorTransport.rotationStep + 1) % 4;
                lastRotationStep = conveyorTransport.rotationStep;
                Turn(conveyorTransport.rotationStep);
            }
          
        }

        public void TurnLeft()
        {
            if (Game.useAnimators)
            {
                anim.SetTrigger("Turn Left");
                conveyorTransport.rotationStep = 1;
            }
            else
            {
                conveyorTransport.rotationStep = (conveyorTransport.rotationStep - 1 + 4) % 4;
                lastRotationStep = conveyorTransport.rotationStep;
                Turn(conveyorTransport.rotationStep);
            }
        }
    }

}
