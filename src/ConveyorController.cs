/*
 * Shows a set of context controls while the player works with a conveyor panel, and hides them
 * once nothing is selected and five seconds have passed since the last change. Selections from
 * this object and from ConveyorControlSingle parts go into activeControlSingles. Each add or
 * remove stamps the time and starts a polling coroutine if none is running. Update also lets J
 * hide and K raise every conveyor in conveyors, each key working only from the opposite state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ConveyorController : Interactive
    {

        public bool hideAll;

        private Vector3 basePosition;
        private ConveyorPosition[] positions;

        public ConveyorMove[] conveyors;
        public List<Interactive> activeControlSingles;

        public ConveyorMove controlledConveyor;

        public GameObject contextControls;

        /// <summary>
        /// Copied from activeControlSingles.Count at the end of every Update.
        /// </summary>
        public int currentlyActive;
        public bool currentlyInFocus;

        private float lastActivity;
        private bool inCooldown;
        /// <summary>
        /// Seconds the controls stay up after the last add or remove once nothing is selected.
        /// </summary>
        private float cooldown = 5;

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        public void Setup()
        {
            base.Setup();
            activeControlSingles = new List<Interactive>();
        }

        /// <summary>
        /// Overrides Interactive's, so the player's Activate reaches it through IInteractive.
        /// </summary>
        public override void Activate()
        {
            contextControls.SetActive(true);
            AddActive(this);
            currentlyInFocus = true;

            Debug.Log(string.Format("ConveyorController {0} activated", transform.name));
        }

        public override void Deactivate()
        {
            // Clears the selection without stamping the time; if the polling coroutine is running,
            // it hides the controls once the cooldown from the last stamp runs out.
            activeControlSingles.Clear();
            currentlyInFocus = false;

            Debug.Log(string.Format("ConveyorController {0} deactivated", transform.name));
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.J) && !hideAll)
            {
                hideAll = true;
                Debug.Log("Conveyor: Hidding all");

                for (int i = 0; i < conveyors.Length; i++)
                {
                    conveyors[i].Lift(ConveyorHeight.Hidden);
                }
            }
            else if (Input.GetKeyDown(KeyCode.K) && hideAll)
            {
                hideAll = false;
                Debug.Log("Conveyor: Unhidding all");

                for (int i = 0; i < conveyors.Length; i++)
                {
                    conveyors[i].Lift(ConveyorHeight.Low);
                }
            }

            currentlyActive = activeControlSingles.Count;
        }

        public override void Highlight(HighlightMode highlit)
        {
            switch (highlit)
            {
                case HighlightMode.None:
                    RemoveActive(this);
                    break;
                case HighlightMode.Selected:
                    contextControls.SetActive(true);
                    AddActive(this);
                    break;
            }
            base.Highlight(highlit);
        }

        public void AddActive(Interactive controlSingle)
        {
            // The Contains check keeps each control listed once, so one RemoveActive fully
            // deselects it.
            if (!activeControlSingles.Contains(controlSingle))
            {
                activeControlSingles.Add(controlSingle);
            }
            SetActivityTimeStamp();
        }

        public void RemoveActive(Interactive controlSingle)
        {
            if (activeControlSingles.Contains(controlSingle))
            {
                activeControlSingles.Remove(controlSingle);
            }
            SetActivityTimeStamp();
        }

        public void SetActivityTimeStamp()
        {
            lastActivity = Time.time;
            // inCooldown prevents a second coroutine; a running one just sees the new lastActivity
            // and waits longer.
            if (!inCooldown)
            {
                StartCoroutine(ControllerStillActive());
            }
        }

        private bool StillActive()
        {
            // E.g. last change at 10 s with an empty list: true until 15 s, after which the
            // controls hide.
            return activeControlSingles.Count > 0 || Time.time < lastActivity + cooldown;
        }

        IEnumerator ControllerStillActive()
        {
            inCooldown = true;
            while (StillActive())
            {
                yield return null;
            }
            inCooldown = false;
            contextControls.SetActive(false);
        }
    }
}
