using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// An object the player looks at and uses.
    /// </summary>
    public interface IInteractive
    {
        InteractiveType Type { get; }

        void Activate();
        void Deactivate();
        void Highlight(HighlightMode highlight);
        bool IsType(InteractiveType interactiveType);
        GameObject GetGameObject();
        Transform GetGrip();
    }
}
