/*
 * A two-call contract: show a pop-up, then hide it again.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public interface IPopUp
    {
        void ShowPopUp();
        void HidePopUp();
    }
}
