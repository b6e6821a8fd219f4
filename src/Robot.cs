/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
	public class Robot : MonoBehaviour
	{
	}
}
