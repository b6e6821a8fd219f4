/*
 * Carries one payload across a conveyor piece on each physics step and hands it to the next piece
 * in the direction given by rotationStep. NewPayLoad parents the payload to this piece and places
 * it at one edge. MovePayload then lerps it toward the exit edge and raises atcenter once, on the
 * step after it passes halfway. It hands the payload over only when the neighbour is empty, and
 * otherwise holds it at the end. FixedUpdate also forwards height changes and debug keys to the
 * ConveyorAnimate on the same object, and stopped pauses movement for pushers and scanners.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ConveyorMove : ConveyorTransport
    {
        /// <summary>
        /// Signature of the callback raised once per payload just after halfway; ConveyorPush and
        /// ConveyorScanner subscribe to it.
        /// </summary>
        public delegate void AtCenter();
        
        private float moveSpeed = 2;
        private bool moving;
        private float startTime;
        public bool manualTurn;

        public Vector3 target;
        public int targetPosition;
        public float progress;

        public float conveyorWidth = 1;
        /// <summary>
        /// Half the width: payloads start at local x +conveyorEdge, or -conveyorEdge when slide is
        /// set, and are lerped toward -conveyorEdge.
        /// </summary>
        private float conveyorEdge;

        public int frames;
        public int steps;

        private ConveyorAnimate conAnimate;

        public Vector3 startPos;
        private Vector3 endPos, centerPosition;

        private bool centerReached;

        public bool stopped;

        public AtCenter atcenter;

        private Pulley pulley;
        public bool slide;
        
        // Use this for initialization
        void Start()
        {
            Setup();
        }

        void Setup()
        {
            base.Setup();
            if (slide)
            {
                moveSpeed = 2f;
            }
            pulley = GetComponent<Pulley>();
            conAnimate = GetComponent<ConveyorAnimate>();
            target = transform.position;
            conveyorEdge = conveyorWidth / 2;

            // A payload assigned in the inspector is placed at once, as if it had been handed
            // over.
            if (payload != null)
            {
                NewPayLoad();
            }
        }

        void Move()
        {

        }

        //Physics
        void FixedUpdate()
        {
            frames++;
            if (manualTurn)
            {
                // A true manualTurn requests one Turn and is cleared, so each set gives one turn.
                conAnimate.Lift(ConveyorHeight.Turn);
                manualTurn = false;
            }

            if (!stopped)
            {
                MovePayload();
                if (pulley != null)
                {
                    pulley.RotatePulleys();
                }
            }
            // Runs even while stopped, so height changes still apply to a halted piece.
            ManualLift();
        }

        private void ManualLift()
        {
            // A height set from outside differs from lastHeight and is applied on the next physics
            // step.
            if (height != lastHeight)
            {
                conAnimate.Lift(height);
                lastHeight = height;
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                conAnimate.TurnLeft();
            }
            else if (Input.GetKeyDown(KeyCode.Z))
            {
                conAnimate.TurnRight();
            }

            if (Input.GetKeyDown(KeyCode.G))
            {
                conAnimate.MoveDown();
            }
            else if(Input.GetKeyDown(KeyCode.H))
            {
                conAnimate.MoveUp();
            }
            // G and H have applied their height already; Lift must not turn the belt again.
            lastHeight = height;
        }

        public void Lift(ConveyorHeight height)
        {
            conAnimate.Lift(height);
        }

        

        public virtual void NewPayLoad()
        {
            // Parenting first makes the local positions below relative to this piece.
            payload.transform.SetParent(transform);
            payload.transform.position = transform.position;

            // Enters at one edge, 1 unit up; e.g. conveyorWidth 1 gives local (0.5, 1, 0), or
            // (-0.5, 1, 0) with slide.
            payload.transform.localPosition = new Vector3(conveyorEdge, 1f, 0);
            if (slide)
            {
                payload.transform.localPosition = new Vector3(-conveyorEdge, 1f, 0);
            }
            startPos = payload.transform.localPosition;
            startTime = Time.time;

            // Resets the per-payload state so the stages in MovePayload start again from 0.
            moving = true;
            targetPosition = 0;
            progress = 0;
            centerReached = false;
            centerPosition = new Vector3(0, 1f, 0);
        }
       

        protected void MovePayload()
        {
            if (payload != null)
            {
                if (moving)
                {
                    if (centerReached && atcenter != null)
                    {
                        atcenter();
                    }
                    // With moveSpeed 2 and Unity's default 0.02 s physics step, progress grows by
                    // 0.04 per step, so halfway is passed on the 13th step and full travel takes
                    // 25.
                    progress += moveSpeed * Time.fixedDeltaTime;
                    steps++;

                    if (targetPosition == 2)
                    {
                        if (!slide)
                        {
                            // Hands over only if a neighbour exists at rotationStep and is empty;
                            // otherwise the payload waits at the far edge and the check repeats
                            // each step.
                            if (nextElement.Length > rotationStep && nextElement[rotationStep] != null && nextElement[rotationStep].payload == null)
                            {
                                nextElement[rotationStep].payload = payload;
                                nextElement[rotationStep].GetComponent<ConveyorMove>().NewPayLoad();
                                // Clearing payload and moving ends this piece's work until the
                                // next NewPayLoad.
                                payload = null;
                                moving = false;
                            }
                        }
                        else
                        {
                            payload.transform.localPosition = new Vector3(1.5f, 0.5f, 0);
                        }
                    }
                    else
                    {
                        if (targetPosition == 0)
                        {
                            // Stage 0 ends past halfway; centerReached makes the next step raise
                            // atcenter.
                            if (progress > 0.5f)
                            {
                                targetPosition = 1;
                                centerReached = true;
                            }
                        }
                        else if (targetPosition == 1)
                        {
                            centerReached = false;
                            if (rotationStep == 0) //down
                            {
                                target = new Vector3(0, 1f, 0);
                                if (slide)
                                {
                                    target = new Vector3(conveyorEdge, 0f, 0);
                                }
                            }
                            else if (rotationStep == 1) //left
                            {
                                target = new Vector3(0, 1f, 0);
                                if (slide)
                                {
                                    target = new Vector3(0, 1f / 4, 1f);
                                }
                            }
                            else if (rotationStep == 2) //up
                            {
                                target = new Vector3(0, 1f, 0);
                                if (slide)
                                {
                                    target = new Vector3(0, 1f / 4, 1f);
                                }
                            }

                            else if (rotationStep == 3) //right
                            {
                                target = new Vector3(0, 1f, 0);
                                if (slide)
                                {
                                    target = new Vector3(0, 1f / 4, 1f);
                                }
                            }

                            target = new Vector3(-conveyorEdge, 1f, 0);
                            if ((payload.transform.localPosition - target).magnitude < 0.01)
                            {
                                targetPosition = 2;
                            }
                        }

                        if ((payload.transform.localPosition - target).magnitude < 0.01)
                        {
                            // Stage 2 starts once the payload is within 0.01 of the exit edge.
                            targetPosition = 2;
                        }
                        target = new Vector3(-conveyorEdge, 1f, 0);
                        // Position is always lerped from startPos, so progress 0 is the entry edge
                        // and 1 the exit edge; Vector3.Lerp clamps progress above 1.
                        payload.transform.localPosition = Vector3.Lerp(startPos, target, progress);
                        
                    }
                }
            }
        }
    }

}
