/*
 * Acts as an interactive container whose items live in a private list. AddItem and DropItem change
 * the list and return false whatever happens, and activation only logs.
 */
using UnityEngine;
using System.Collections.Generic;
using RecyclingIsMurder;

namespace RecyclingIsMurder
{
    public class TableTop : Interactive, IInteractive, IContainer
    {
        private List<ICollectible> items = new List<ICollectible>();

        public List<ICollectible> ListItems()
        {
            // Returns the live list, so a caller that changes it changes the table's contents.
            return items;
        }

        public bool AddItem(ICollectible item)
        {
            items.Add(item);

            return false;
        }

        public bool DropItem(ICollectible item)
        {
            items.Remove(item);

            return false;
        }

        public override GameObject GetGameObject()
        {
            return this.gameObject;
        }

        public override void Activate()
        {
            Debug.Log("TableTop activated");
        }

        public override void Deactivate()
        {
            Debug.Log("TableTop deactivated");
        }
    }
}
