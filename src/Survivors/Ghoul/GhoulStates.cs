/*
 * Registers thirty-two entity state types, one Modules.Content.AddEntityState call per type. The
 * types come from the skill state, cling and modded state namespaces imported above. Init keeps no
 * state and has no guard, so each call submits all thirty-two types again.
 */
using GhoulMod.Modules;
using GhoulMod.Survivors.Ghoul.SkillStates;
using GhoulMod.Survivors.Ghoul.SkillStates.Cling;
using ModdedEntityStates.Ghoul;

namespace GhoulMod.Survivors.Ghoul
{
    public static class GhoulStates
    {
        /// <summary>
        /// Takes no arguments, and each line hands over a Type object rather than an instance, so
        /// no state is constructed here.
        /// </summary>
        public static void Init()
        {
            // Every type named below must be reachable through the using directives above, or the
            // file won't compile.
            Modules.Content.AddEntityState(typeof(TentacleStrike));
            Modules.Content.AddEntityState(typeof(TentacleSweep));
            Modules.Content.AddEntityState(typeof(PreTentacleGrapple));
            Modules.Content.AddEntityState(typeof(TapGrapple));
            Modules.Content.AddEntityState(typeof(HoldGrapple));
            Modules.Content.AddEntityState(typeof(EnragedGrapple));
            Modules.Content.AddEntityState(typeof(EnragedGrab));
            Modules.Content.AddEntityState(typeof(AltGrapple));
            Modules.Content.AddEntityState(typeof(AltGrappleFallState));
            Modules.Content.AddEntityState(typeof(AltGrappleBounce));
            Modules.Content.AddEntityState(typeof(AltGrappleThrowAttack));
            Modules.Content.AddEntityState(typeof(AltGrappleThrownState));
            // Base types such as BaseGrappleState and ClingBaseState are registered by the same
            // call as the other states.
            Modules.Content.AddEntityState(typeof(BaseGrappleState));
            Modules.Content.AddEntityState(typeof(BlockStart));
            Modules.Content.AddEntityState(typeof(BlockCounter));
            Modules.Content.AddEntityState(typeof(EnragedSpin));
            Modules.Content.AddEntityState(typeof(AltBlock));
            Modules.Content.AddEntityState(typeof(EnragedLaunch));
            Modules.Content.AddEntityState(typeof(EnragedLaunchAir));
            Modules.Content.AddEntityState(typeof(SlamFall));
            Modules.Content.AddEntityState(typeof(DashStart));
            Modules.Content.AddEntityState(typeof(DashAttack));
            Modules.Content.AddEntityState(typeof(Tantalize));
            Modules.Content.AddEntityState(typeof(Binge));
            Modules.Content.AddEntityState(typeof(ShootImpSpike));
            Modules.Content.AddEntityState(typeof(GhoulMainState));
            Modules.Content.AddEntityState(typeof(GhoulSpawnState));
            Modules.Content.AddEntityState(typeof(EnrageTransitionIn));
            Modules.Content.AddEntityState(typeof(EnrageTransitionOut));
            Modules.Content.AddEntityState(typeof(ClingBaseState));
            Modules.Content.AddEntityState(typeof(GhoulClingState));
            Modules.Content.AddEntityState(typeof(EndClingState));
        }
    }
}
