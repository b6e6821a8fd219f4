/*
 * Slides this object along its local z between basePosition and extendedPosition, following the
 * open flag. Start subscribes MoveDrawer to TestDrawerSelection.switchContainer, so selecting this
 * object opens it and selecting any other object closes it. Update also snaps the position
 * whenever open is changed in the inspector. ReceiveMessage only logs its argument and returns it.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Receiver : MonoBehaviour
    {
        public bool open;
        bool lastOpen;

        /// <summary>
        /// Left at 0, so closed means a local z of 0 and open means a local z of 0.25.
        /// </summary>
        float basePosition;
        float extendedPosition = 0.25f;

        // Use this for initialization
        void Start()
        {
            TestDrawerSelection.switchContainer += MoveDrawer;
        }

        // Update is called once per frame
        void Update()
        {
            // The exact comparison means any other z value is snapped straight back each frame.
            if (open)
            {
                if (transform.localPosition.z != extendedPosition)
                {
                    OpenDrawer();
                }
            }

            if (!open)
            {
                if (transform.localPosition.z != basePosition)
                {
                    CloseDrawer();
                }
            }

        }

        public int ReceiveMessage(int number)
        {
            Debug.Log("Message received: " + number);
            return number;
        }

        void MoveDrawer(GameObject target)
        {
            if (target == gameObject)
            {
                if(!open)
                {
                    open = true;
                    OpenDrawer();
                }
            }
            else
            {
                if(open)
                {
                    open = false;
                    CloseDrawer();
                }
            }
        }

        void OpenDrawer()
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, extendedPosition);
        }

        void CloseDrawer()
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, basePosition);
        }
    }
}
