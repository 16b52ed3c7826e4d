// Stand-in for the game's own EntityStates that the plug-in names: static values it reads (blank prefabs) and the hooked encounter states.
using UnityEngine;

namespace EntityStates
{
    internal static class BlankPrefab
    {
        internal static GameObject Make(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.transform.SetParent(Stubs.Host.PrefabRoot, false);
            return prefab;
        }
    }
}

namespace EntityStates.ImpMonster
{
    public class BlinkState : BaseState
    {
        public static GameObject blinkPrefab = BlankPrefab.Make("ImpBlinkEffect");
    }
}

namespace EntityStates.Commando
{
    public class DodgeState : BaseState
    {
        public static float dodgeFOV = 90f;
    }
}

namespace EntityStates.Commando.CommandoWeapon
{
    public class FirePistol2 : BaseSkillState
    {
        public static GameObject muzzleEffectPrefab = BlankPrefab.Make("MuzzleflashPistol");
    }
}

namespace EntityStates.Missions.BrotherEncounter
{
    // OnEnter runs through its On.* hook chain.
    public class PreEncounter : BaseState
    {
        public override void OnEnter() => global::On.EntityStates.Missions.BrotherEncounter.PreEncounter.Wrap_OnEnter(s => s.OnEnterBody())(this);

        /// <summary>
        /// Only the base OnEnter runs here, so none of the game's own encounter start happens
        /// inside the hook chain.
        /// </summary>
        private void OnEnterBody() => base.OnEnter();
    }

    public class Phase2 : BaseState
    {
        public override void OnEnter() => global::On.EntityStates.Missions.BrotherEncounter.Phase2.Wrap_OnEnter(s => s.OnEnterBody())(this);

        private void OnEnterBody() => base.OnEnter();
    }
}
