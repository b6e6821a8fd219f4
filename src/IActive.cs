using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// Something a solved lock triggers.
    /// </summary>
    public interface IActive
    {
        bool IsActive { get; set; }

        void Activate();
    }
}
