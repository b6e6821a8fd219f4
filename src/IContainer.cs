/*
 * A holder of collectibles: AddItem and DropItem each return a bool, and ListItems returns a list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RecyclingIsMurder
{
    /// <summary>
    /// Holds collectibles.
    /// </summary>
    public interface IContainer
    {
        bool AddItem(ICollectible item);
        bool DropItem(ICollectible item);
        List<ICollectible> ListItems();
    }
}
