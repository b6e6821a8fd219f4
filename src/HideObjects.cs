/*
 * Component that turns scene objects on and off. On Start, if the global Game.hideRoomsOnStart
 * flag is set, it hides or shows one target depending on hideOnStart. Lock and Unlock toggle that
 * single target, while Hide and Show work through two separate arrays and log each object they
 * change. Only hiding checks the global flag: Lock and Hide do nothing while it is off, but Unlock
 * and Show activate their objects in either case.
 */
using UnityEngine;
using Rewired;
using Rewired.ComponentControls;

namespace RecyclingIsMurder
{
    public class HideObjects : MonoBehaviour, ILock
    {
        public GameObject[] objectsToHide;
        public GameObject[] objectsToUnhide;
        public GameObject objectToHide;
        public bool hideOnStart = true;

        //called at startup
        private void Start()
        {
            Setup();
        }

        private void Setup()
        {
            // With the global flag off, Start leaves the target in whatever state the scene gave
            // it.
            if (Game.hideRoomsOnStart)
            {
                if (hideOnStart)
                {
                    Lock();
                }
                else
                {
                    Unlock();
                }
            }
        }

        public void Lock()
        {
            if(objectToHide != null && Game.hideRoomsOnStart)
            {
                objectToHide.SetActive(false);
            }
        }

        public void Unlock()
        {
            if (objectToHide != null)
            {
                objectToHide.SetActive(true);
            }
        }

        public void Hide()
        {
            // Null entries are skipped without a log line.
            for(int i = 0; i < objectsToHide.Length; i++)
            {
                if (objectsToHide[i] != null && Game.hideRoomsOnStart)
                {
                    objectsToHide[i].SetActive(false);
                    Debug.Log(string.Format("HideObjects on {0}: hid object {1}",
                        this.transform.name,
                        objectsToHide[i].name));
                }
            }
        }

        public void Show()
        {
            // This uses objectsToUnhide rather than objectsToHide, so the objects Show reveals can
            // differ from the ones Hide removed.
            for (int i = 0; i < objectsToUnhide.Length; i++)
            {
                if (objectsToUnhide[i] != null)
                {
                    objectsToUnhide[i].SetActive(true);

                    Debug.Log(string.Format("HideObjects on {0}: showing object {1}",
                        this.transform.name,
                        objectsToUnhide[i].name));
                }
            }
        }
    }
}
