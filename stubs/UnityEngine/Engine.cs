// Stand-in for UnityEngine: Input (keys pressed by the host), Debug, ILogger, attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, G, K, LeftShift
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
