// Stand-in for Standard Assets' CrossPlatformInputManager, not the asset itself: virtual buttons
// and axes, with MoveStick for the host's part to move a stick.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();

        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static bool GetButton(string name) { return buttons.Contains(name); }
        public static void SetButtonDown(string name) { buttons.Add(name); }
        public static void SetButtonUp(string name) { buttons.Remove(name); }

        public static void MoveStick(float x, float y, string horizontal = "Horizontal", string vertical = "Vertical")
        {
            SetAxis(horizontal, x);
            SetAxis(vertical, y);
        }

        internal static void Clear() { axes.Clear(); buttons.Clear(); }
    }
}
