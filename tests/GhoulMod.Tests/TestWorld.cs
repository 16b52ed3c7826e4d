using EntityStates;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using Stubs;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Tests
{
    // Puts a player's ghoul and monsters into a fresh run and stage, as the game would.
    public static class TestWorld
    {
        public const int Passive = 0, Misc = 1, Primary = 2, Secondary = 3, Utility = 4, Special = 5;

        public static LocalUser User => LocalUserManager.GetFirstLocalUser() ?? Host.AddLocalUser();

        // The local player's ghoul at the origin, with the loadout's variant for each (slot, variant) given and the default for the rest.
        public static CharacterBody SpawnGhoul(params (int slot, uint variant)[] variants)
        {
            Host.StartRun();
            Host.StartStage("golemplains");
            BodyIndex ghoul = BodyCatalog.FindBodyIndex("WelrerenGhoulBody");
            var loadout = User.userProfile.loadout.bodyLoadoutManager;
            for (int slot = Passive; slot <= Special; slot++) loadout.SetSkillVariant(ghoul, slot, 0);
            foreach (var (slot, variant) in variants) loadout.SetSkillVariant(ghoul, slot, variant);
            CharacterBody body = Host.SpawnPlayer(User, "WelrerenGhoulBody", Vector3.zero).GetBody();
            Host.Step();
            return body;
        }

        // The ghoul as SpawnGhoul gives it, past its spawn state, in GhoulMainState.
        public static CharacterBody ReadyGhoul(params (int slot, uint variant)[] variants)
        {
            CharacterBody body = SpawnGhoul(variants);
            Host.StepSeconds(5f);
            return body;
        }

        // A hit taken that fills the rage bar, then the transition into Feral Rage.
        public static GhoulWeaponComponent Enrage(CharacterBody body)
        {
            body.healthComponent.TakeDamage(new DamageInfo { damage = 130f });
            Host.StepSeconds(3f);
            return body.GetComponent<GhoulWeaponComponent>();
        }

        // Puts body's machine into state and runs it for the given seconds as a peer sees it that is not the server and has no authority over body.
        public static void OnRemotePeer(CharacterBody body, string machine, EntityState state, float seconds)
        {
            NetworkIdentity identity = body.GetComponent<NetworkIdentity>();
            NetworkServer.active = identity.hasAuthority = false;
            try
            {
                EntityStateMachine.FindByCustomName(body.gameObject, machine).SetNextState(state);
                Host.StepSeconds(seconds);
            }
            finally { NetworkServer.active = identity.hasAuthority = true; }
        }

        public static EntityState State(CharacterBody body, string machine) => EntityStateMachine.FindByCustomName(body.gameObject, machine).state;

        public static CharacterBody SpawnMonster(Vector3 position, float health = 100f) => Host.SpawnMonster("Prefabs/CharacterBodies/LemurianBody", position, health);
    }
}
