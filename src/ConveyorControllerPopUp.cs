/*
 * Shows or hides one secondary menu object for the IPopUp calls by toggling its active state.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ConveyorControllerPopUp : MonoBehaviour, IPopUp
    {
        public GameObject secondaryMenu;
        
        public void ShowPopUp()
        {
            secondaryMenu.SetActive(true);
        }

        public void HidePopUp()
        {
            secondaryMenu.SetActive(false);
        }
    }
}
