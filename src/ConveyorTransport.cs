using UnityEngine;

namespace RecyclingIsMurder
{
	/// <summary>
	/// Conveyor element that carries a payload and hands it on to the nextElement entries.
	/// </summary>
	public class ConveyorTransport : Conveyor {

		public GameObject payload;
		public ConveyorPosition pos;
		public ConveyorHeight height;

		// keep track of the height settings from the last frame
		protected ConveyorHeight lastHeight;

		// private variables for path calculation
		protected float startPosition;
		protected float endPosition;
		protected float currentPosition;
		public int rotationStep = 0;

		// next conveyor element
		public ConveyorMove[] nextElement;


		public ConveyorTransport(){
		}

		/// <summary>
		/// The base Setup runs before the virtual Setup, so derived overrides can rely on the base
		/// state.
		/// </summary>
		private void Start(){
			base.Setup ();
			Setup();
		}

		protected virtual void Setup(){
		}

	}
}
