/*
 * Empty MonoBehaviour with no fields or logic; only its presence on a GameObject carries meaning.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class PayLoad : MonoBehaviour {

		public PayLoad(){}
	}
}
