using UnityEngine;

namespace RecyclingIsMurder
{
    public class DrawerInlay : Interactive, IInteractive
    {
        Drawer parentDrawer;

        // Use this for initialization
        void Start()
        {
            // Needs a parent transform; on a root object transform.parent is null and this line
            // throws.
            parentDrawer = this.transform.parent.GetComponent<Drawer>();


            // Starta upp interactive
            base.Setup();
        }

    }
}
