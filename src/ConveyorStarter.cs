/*
 * ILock handler for the ConveyorSet on the same GameObject. Lock starts the conveyors and Unlock
 * stops them, and setting inverse swaps the two.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class ConveyorStarter : MonoBehaviour, ILock {

		public bool inverse = false;

		[SerializeField]private ConveyorSet conveyorSet;

		private void Start(){
			conveyorSet = GetComponent<ConveyorSet>();
		}

		#region ILock implementation
		public void Lock()
		{
			Debug.Log("ConveyorStarter: Lock");
			if(!inverse){
				conveyorSet.StartConveyors();
			}else{
				conveyorSet.StopConveyors();
			}
		}
		public void Unlock()
		{
			Debug.Log("ConveyorStarter: Unlock");
			if(!inverse){
				conveyorSet.StopConveyors();
			}else{
				conveyorSet.StartConveyors();
			}
		}
		#endregion



	
	}
}
