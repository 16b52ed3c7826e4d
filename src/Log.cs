/*
 * Forwards log messages at four levels (debug, error, message, warning) to one BepInEx log source
 * shared by the whole plug-in. Init must run before any of the forwarding methods, since they all
 * use the stored source.
 */
using BepInEx.Logging;

namespace GhoulMod
{
    internal static class Log
    {
        private static ManualLogSource _logSource;

        internal static void Init(ManualLogSource logSource)
        {
            _logSource = logSource;
        }

        internal static void Debug(object data) => _logSource.LogDebug(data);
        internal static void Error(object data) => _logSource.LogError(data);
        internal static void Message(object data) => _logSource.LogMessage(data);
        internal static void Warning(object data) => _logSource.LogWarning(data);
    }
}
