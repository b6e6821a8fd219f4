/*
 * Counts payloads passing the centre of the linked ConveyorMove. On every triggerAtCount-th one it
 * halts that belt, slides pusherFront out to its first child's position and back, then restarts
 * the belt. The out and back positions are fixed in world space at Setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ConveyorPush : Conveyor
    {

        public ConveyorMove conveyorMove;
        private float pushSpeed = 1f;
        [Range(1, 10)]
        public int triggerAtCount = 1;
        public Transform pusherFront;
        private Vector3 pushStart, pushTarget;
        public int currentCount;

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        protected void Setup()
        {
            base.Setup();
            if (conveyorMove != null)
            {
                // After subscribing, Count runs inside that conveyor's FixedUpdate, once per
                // payload.
                conveyorMove.atcenter += Count;
                Debug.Log(string.Format("Pusher {0} connected to {1}", transform.name, conveyorMove.gameObject.name));
            }

            pushStart = pusherFront.position;
            pushTarget = pusherFront.GetChild(0).position;
        }

        private void Count()
        {
            currentCount++;
            // E.g. triggerAtCount 3 pushes on the 3rd, 6th and 9th payload.
            if (currentCount % triggerAtCount == 0)
            {
                Debug.Log(string.Format("Pusher {0} triggert at {1}", transform.name, currentCount));
                Push();
            }
        }

        public void Push()
        {
            StartCoroutine(Pushing());
        }

        IEnumerator Pushing()
        {
            conveyorMove.stopped = true;
            float pushProgress = 0;

            while (pushProgress < 1)
            {
                // With pushSpeed 1 each half of the stroke takes about one second, and the belt
                // stays stopped for the whole round trip.
                pushProgress += pushSpeed * Time.deltaTime;
                pusherFront.transform.position = Vector3.Lerp(pushStart, pushTarget, pushProgress);

                yield return null;
            }
            pushProgress = 1;

            while (pushProgress > 0)
            {
                pushProgress -= pushSpeed * Time.deltaTime;
                pusherFront.transform.position = Vector3.Lerp(pushStart, pushTarget, pushProgress);

                yield return null;
            }

            conveyorMove.stopped = false;
        }
    }
}
