/*
 * Two highlight states; Interactive turns its outline on only for Selected.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public enum HighlightMode
    {
        None, Selected
    }
}
