/*
 * Maps the lock calls onto the ConveyorSet found on the same object at Start, replacing any
 * inspector value: Lock lifts the set's conveyors and Unlock hides them.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ConveyorHider : MonoBehaviour, ILock
    {
        [SerializeField]
        private ConveyorSet conveyorSet;

        // Use this for initialization
        void Start()
        {
            conveyorSet = GetComponent<ConveyorSet>();
        }

        public void Lock()
        {
            conveyorSet.LiftConveyors();
        }

        public void Unlock()
        {
            conveyorSet.HideConveyors();
        }
    }
}
