/*
 * ILock handler whose Lock and Unlock both stop the ConveyorSet on the same GameObject, so either
 * lock event halts the conveyors.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class ConveyorStopper : MonoBehaviour, ILock {

		[SerializeField]private ConveyorSet conveyorSet;

		private void Start(){
			conveyorSet = GetComponent<ConveyorSet>();
		}

		#region ILock implementation
		public void Lock()
		{
			conveyorSet.StopConveyors();
		}
		public void Unlock()
		{
			conveyorSet.StopConveyors();
		}
		#endregion
	}
}
