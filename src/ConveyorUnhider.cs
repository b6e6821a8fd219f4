/*
 * Raises the sibling ConveyorSet's conveyors to Low height on Lock and hides them on Unlock.
 * Pressing Q hides them at any time.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class ConveyorUnhider : MonoBehaviour, ILock {

		[SerializeField]private ConveyorSet conveyorSet;

		private void Start(){
			conveyorSet = GetComponent<ConveyorSet>();
		}

		private void Update(){
			if(Input.GetKeyDown(KeyCode.Q)){
				conveyorSet.HideConveyors ();
			}
		}
		#region ILock implementation
		public void Lock()
		{
			conveyorSet.LiftConveyors();
		}
		public void Unlock()
		{
			conveyorSet.HideConveyors();
		}
		#endregion
	}
}
