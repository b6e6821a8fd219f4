// Stand-in for the cakeslice outline-effect plug-in: the component's enabled state is whether the
// object is drawn outlined. Nothing is drawn.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour { }
}
