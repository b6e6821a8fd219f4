    /*
     * Sends one command to every ConveyorMove in the inspector-filled conveyors array. The command
     * either sets each one's stopped flag, to halt or resume it, or lifts it to the Low or Hidden
     * ConveyorHeight.
     */
    using UnityEngine;

namespace RecyclingIsMurder
{
	public class ConveyorSet : MonoBehaviour {

		public ConveyorMove[] conveyors;


		public ConveyorSet(){}


		public void StopConveyors(){
			foreach(ConveyorMove conveyor in conveyors){
				conveyor.stopped = true;
			}
		}

		public void StartConveyors(){
			foreach(ConveyorMove conveyor in conveyors){
				conveyor.stopped = false;
			}
		}


		public void LiftConveyors(){
			foreach(ConveyorMove conveyor in conveyors){
				conveyor.Lift(ConveyorHeight.Low);
			}
		}

		public void HideConveyors(){
			foreach(ConveyorMove conveyor in conveyors){
				conveyor.Lift(ConveyorHeight.Hidden);
			}
		}

	}
}
