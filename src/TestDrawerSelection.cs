/*
 * Steps through the drawers array each time selectNext is ticked, resetting the flag and raising
 * the static switchContainer event with the chosen object so that subscribers such as Receiver can
 * react.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class TestDrawerSelection : MonoBehaviour
    {
        public GameObject[] drawers;
        public bool selectNext;
        public int drawerIndex;
        public GameObject lookedAt;

        public delegate void SwitchContainer(GameObject target);
        public static event System.Action<GameObject> switchContainer;

        // Update is called once per frame
        void Update()
        {
            if (selectNext)
            {
                selectNext = false;

                // Wraps around: with 3 drawers, index 2 becomes 0, and from the default 0 the
                // first pick is index 1; an empty array makes the modulo divide by zero.
                drawerIndex = (drawerIndex+1) % drawers.Length;
                lookedAt = drawers[drawerIndex];

                // Kalla på event med destinationen
                if(switchContainer != null)
                {
                    switchContainer(lookedAt);
                }
            }
        }

        
    }
}
