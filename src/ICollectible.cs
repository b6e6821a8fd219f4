using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// What the player collects: keys and cards.
    /// </summary>
    public interface ICollectible
    {
    }
}
