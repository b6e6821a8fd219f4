/*
 * Adds this control to its ConveyorController's active list when selected and removes it when the
 * highlight clears, so the controller keeps its context controls up while any control is selected;
 * any other mode only reaches base.Highlight.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class ConveyorControlSingle : Interactive
    {
        public ConveyorController conveyorController;

        public override void Highlight(HighlightMode highlit)
        {
            Debug.Log(string.Format("Control single {0} called", transform.name));
            switch (highlit)
            {
                case HighlightMode.None:
                    conveyorController.RemoveActive(this);
                    Debug.Log(string.Format("Control single {0} deselected", transform.name));
                    break;
                case HighlightMode.Selected:
                    conveyorController.AddActive(this);
                    Debug.Log(string.Format("Control single {0} selected", transform.name));
                    break;
            }
            base.Highlight(highlit);
        }
    }
}
