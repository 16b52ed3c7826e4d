// Stand-in for UnityEngine: Input (keys pressed by the host), Debug, ILogger, attributes, Diagnostics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, Return, Escape, Tab,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
    }

    // Keys are pressed and released by the host; "down" lasts until the end of the frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void Stubs_Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Stubs_Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void Stubs_EndFrame()
        {
            down.Clear();
        }
    }

    public interface ILogger
    {
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}

namespace UnityEngine.Diagnostics
{
    // Declared so the namespace the plug-in imports exists.
    internal static class Utils
    {
    }
}
