// Stand-in for the Rewired input manager plug-in. One input device, which the host drives: it holds
// a value for each axis action and the held state of each button action. No key bindings.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // The frame in which each held button went down.
        static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        static readonly PlayerHelper playerHelper = new PlayerHelper();

        public static PlayerHelper players { get { return playerHelper; } }

        public sealed class PlayerHelper
        {
            readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                Player player;
                if (!byId.TryGetValue(playerId, out player)) byId[playerId] = player = new Player();
                return player;
            }
        }

        internal static float Axis(string action)
        {
            float value;
            return axes.TryGetValue(action, out value) ? value : 0f;
        }

        internal static bool ButtonDown(string action)
        {
            int frame;
            return buttons.TryGetValue(action, out frame) && frame == Time.frameCount;
        }

        internal static void SetAxis(string action, float value) { axes[action] = value; }

        internal static void SetButton(string action, bool held)
        {
            if (!held) buttons.Remove(action);
            else if (!buttons.ContainsKey(action)) buttons[action] = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
        }
    }

    public sealed class Player
    {
        public float GetAxis(string actionName) { return ReInput.Axis(actionName); }
        public bool GetButtonDown(string actionName) { return ReInput.ButtonDown(actionName); }
    }
}

namespace Rewired.ComponentControls
{
    // The scripts import this namespace and use nothing from it.
    internal static class NamespaceMarker { }
}
