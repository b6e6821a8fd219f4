using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// Something a solved lock unlocks, or locks again.
    /// </summary>
    public interface ILock
    {
        void Lock();
        void Unlock();
    }
}
