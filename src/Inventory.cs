/*
 * Holds up to five collectibles. AddItem appends and returns true until five are held, then
 * rejects with false; ListItems hands out the live list itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Inventory : MonoBehaviour {
		private List<ICollectible> inventory = new List<ICollectible>();
		private int maxItems = 5;

		public bool AddItem(ICollectible item)
		{
			if (inventory.Count < maxItems) {
				inventory.Add(item);
				return true;
			} else {
				return false;
			}
		}

		public bool DropItem(int itemID)
		{
			return false;
		}

		public List<ICollectible> ListItems()
		{
			return inventory;
		}
	}
}
