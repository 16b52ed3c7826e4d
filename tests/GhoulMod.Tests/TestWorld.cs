using EntityStates;
using RoR2;
using Stubs;
using UnityEngine;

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

        public static EntityState State(CharacterBody body, string machine) => EntityStateMachine.FindByCustomName(body.gameObject, machine).state;

        // The placeholder body has no health of its own: it gets the given maximum, full; its hurt box goes where bullets meet it.
        public static CharacterBody SpawnMonster(Vector3 position, float health = 100f)
        {
            CharacterBody body = Host.SpawnMonster("Prefabs/CharacterBodies/LemurianBody", position);
            body.hurtBoxGroup.mainHurtBox.gameObject.layer = LayerIndex.entityPrecise.intVal;
            body.baseMaxHealth = health;
            body.RecalculateStats();
            return body;
        }
    }
}
