// Stand-in for Rewired: only the namespace the plug-in imports.
namespace Rewired.ComponentControls.Effects
{
    internal static class Namespace
    {
    }
}
