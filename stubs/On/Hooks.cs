// Stand-in for the game's hook assembly (On.*): each hooked method runs its hooks around its own body, the last added outermost.
using System;
using System.Collections.Generic;

namespace On
{
    internal sealed class HookList<TOrig, THook> where TOrig : Delegate where THook : Delegate
    {
        private readonly List<THook> hooks = new List<THook>();
        private readonly Func<TOrig, THook, TOrig> bind;

        public HookList(Func<TOrig, THook, TOrig> bind)
        {
            this.bind = bind;
        }

        public void Add(THook hook) => hooks.Add(hook);

        public void Remove(THook hook) => hooks.Remove(hook);

        /// <summary>
        /// In this stub a hook runs only where a stub method passes its own body through its Wrap_
        /// member, unlike HookGen's On hooks, which detour the game method for every caller.
        /// </summary>
        public TOrig Wrap(TOrig body)
        {
            TOrig chain = body;
            foreach (THook hook in hooks.ToArray()) chain = bind(chain, hook);
            return chain;
        }
    }
}

namespace On.RoR2
{
    public static class CharacterBody
    {
        public delegate void orig_OnInventoryChanged(global::RoR2.CharacterBody self);
        public delegate void hook_OnInventoryChanged(orig_OnInventoryChanged orig, global::RoR2.CharacterBody self);
        private static readonly HookList<orig_OnInventoryChanged, hook_OnInventoryChanged> onInventoryChanged = new HookList<orig_OnInventoryChanged, hook_OnInventoryChanged>((o, h) => s => h(o, s));
        public static event hook_OnInventoryChanged OnInventoryChanged { add => onInventoryChanged.Add(value); remove => onInventoryChanged.Remove(value); }
        internal static orig_OnInventoryChanged Wrap_OnInventoryChanged(orig_OnInventoryChanged body) => onInventoryChanged.Wrap(body);
    }

    public static class GenericPickupController
    {
        public delegate void orig_AttemptGrant(global::RoR2.GenericPickupController self, global::RoR2.CharacterBody body);
        public delegate void hook_AttemptGrant(orig_AttemptGrant orig, global::RoR2.GenericPickupController self, global::RoR2.CharacterBody body);
        private static readonly HookList<orig_AttemptGrant, hook_AttemptGrant> attemptGrant = new HookList<orig_AttemptGrant, hook_AttemptGrant>((o, h) => (s, b) => h(o, s, b));
        public static event hook_AttemptGrant AttemptGrant { add => attemptGrant.Add(value); remove => attemptGrant.Remove(value); }
        internal static orig_AttemptGrant Wrap_AttemptGrant(orig_AttemptGrant body) => attemptGrant.Wrap(body);
    }

    public static class GlobalEventManager
    {
        public delegate void orig_ServerDamageDealt(global::RoR2.DamageReport damageReport);
        public delegate void hook_ServerDamageDealt(orig_ServerDamageDealt orig, global::RoR2.DamageReport damageReport);
        private static readonly HookList<orig_ServerDamageDealt, hook_ServerDamageDealt> serverDamageDealt = new HookList<orig_ServerDamageDealt, hook_ServerDamageDealt>((o, h) => r => h(o, r));
        public static event hook_ServerDamageDealt ServerDamageDealt { add => serverDamageDealt.Add(value); remove => serverDamageDealt.Remove(value); }
        internal static orig_ServerDamageDealt Wrap_ServerDamageDealt(orig_ServerDamageDealt body) => serverDamageDealt.Wrap(body);
    }

    public static class HealthComponent
    {
        public delegate void orig_TakeDamage(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);
        public delegate void hook_TakeDamage(orig_TakeDamage orig, global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);
        private static readonly HookList<orig_TakeDamage, hook_TakeDamage> takeDamage = new HookList<orig_TakeDamage, hook_TakeDamage>((o, h) => (s, d) => h(o, s, d));
        public static event hook_TakeDamage TakeDamage { add => takeDamage.Add(value); remove => takeDamage.Remove(value); }
        internal static orig_TakeDamage Wrap_TakeDamage(orig_TakeDamage body) => takeDamage.Wrap(body);
    }

    public static class SceneDirector
    {
        public delegate void orig_Start(global::RoR2.SceneDirector self);
        public delegate void hook_Start(orig_Start orig, global::RoR2.SceneDirector self);
        private static readonly HookList<orig_Start, hook_Start> start = new HookList<orig_Start, hook_Start>((o, h) => s => h(o, s));
        public static event hook_Start Start { add => start.Add(value); remove => start.Remove(value); }
        internal static orig_Start Wrap_Start(orig_Start body) => start.Wrap(body);
    }
}

namespace On.RoR2.UI
{
    public static class CharacterSelectController
    {
        public delegate void orig_Awake(global::RoR2.UI.CharacterSelectController self);
        public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.CharacterSelectController self);
        private static readonly HookList<orig_Awake, hook_Awake> awake = new HookList<orig_Awake, hook_Awake>((o, h) => s => h(o, s));
        public static event hook_Awake Awake { add => awake.Add(value); remove => awake.Remove(value); }
        internal static orig_Awake Wrap_Awake(orig_Awake body) => awake.Wrap(body);
    }

    public static class SurvivorIconController
    {
        public delegate void orig_Update(global::RoR2.UI.SurvivorIconController self);
        public delegate void hook_Update(orig_Update orig, global::RoR2.UI.SurvivorIconController self);
        private static readonly HookList<orig_Update, hook_Update> update = new HookList<orig_Update, hook_Update>((o, h) => s => h(o, s));
        public static event hook_Update Update { add => update.Add(value); remove => update.Remove(value); }
        internal static orig_Update Wrap_Update(orig_Update body) => update.Wrap(body);
    }
}

namespace On.EntityStates.Missions.BrotherEncounter
{
    public static class Phase2
    {
        public delegate void orig_OnEnter(global::EntityStates.Missions.BrotherEncounter.Phase2 self);
        public delegate void hook_OnEnter(orig_OnEnter orig, global::EntityStates.Missions.BrotherEncounter.Phase2 self);
        private static readonly HookList<orig_OnEnter, hook_OnEnter> onEnter = new HookList<orig_OnEnter, hook_OnEnter>((o, h) => s => h(o, s));
        public static event hook_OnEnter OnEnter { add => onEnter.Add(value); remove => onEnter.Remove(value); }
        internal static orig_OnEnter Wrap_OnEnter(orig_OnEnter body) => onEnter.Wrap(body);
    }

    public static class PreEncounter
    {
        public delegate void orig_OnEnter(global::EntityStates.Missions.BrotherEncounter.PreEncounter self);
        public delegate void hook_OnEnter(orig_OnEnter orig, global::EntityStates.Missions.BrotherEncounter.PreEncounter self);
        private static readonly HookList<orig_OnEnter, hook_OnEnter> onEnter = new HookList<orig_OnEnter, hook_OnEnter>((o, h) => s => h(o, s));
        public static event hook_OnEnter OnEnter { add => onEnter.Add(value); remove => onEnter.Remove(value); }
        internal static orig_OnEnter Wrap_OnEnter(orig_OnEnter body) => onEnter.Wrap(body);
    }
}
