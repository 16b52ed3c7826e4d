// Stand-in for the game's RoR2.Orbs: the plug-in imports the namespace but fires no orb.
namespace RoR2.Orbs
{
    public class OrbManager
    {
    }
}
