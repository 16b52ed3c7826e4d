using System;
using GhoulMod.Survivors.Ghoul;
using GhoulMod.Survivors.Ghoul.Components;
using GhoulMod.Survivors.Ghoul.SkillStates;
using RoR2;
using Stubs;
using UnityEngine;
using Xunit;

namespace GhoulMod.Tests
{
    [Collection("Ghoul")]
    public class RageTests
    {
        public RageTests(GhoulFixture fixture)
        {
            Host.ResetWorld();
        }

        static void Log(string s) => System.IO.File.AppendAllText("/work/dev/j5/probe.txt", s + "\n");
        static string St(CharacterBody b, string m) => EntityStateMachine.FindByCustomName(b.gameObject, m).state?.GetType().Name;
        [Fact]
        public void Probe3()
        {
          foreach (uint v in new uint[]{0,1}) {
            CharacterBody body = TestWorld.SpawnGhoul((TestWorld.Utility, v), (TestWorld.Special, v));
            Host.StepSeconds(5f);
            var wep = body.GetComponent<GhoulWeaponComponent>();
            CharacterBody m = TestWorld.SpawnMonster(new Vector3(5, 0, 0));
            body.healthComponent.TakeDamage(new DamageInfo { damage = 130f, attacker = m.gameObject });
            for (int i = 0; i < 40; i++) { Host.Step(10); body.isSprinting = true; Log("rage " + wep.rageValue + " B " + St(body, "Body") + " W " + St(body, "Weapon") + " en " + wep.isEnraged + " p " + body.skillLocator.primary.skillDef?.skillName + " u " + body.skillLocator.utility.skillDef?.skillName + " s " + body.skillLocator.special.skillDef?.skillName + " stun " + body.GetComponent<SetStateOnHurt>().canBeStunned+ body.GetComponent<SetStateOnHurt>().canBeFrozen + " ms " + body.moveSpeed + " ov " + body.modelLocator.modelTransform.GetComponent<CharacterModel>()?.temporaryOverlays?.Count); }
            Log(string.Join("\n", Host.Errors));
          }
          {
            CharacterBody body = TestWorld.SpawnGhoul((TestWorld.Misc, 1u));
            Host.StepSeconds(5f);
            var wep = body.GetComponent<GhoulWeaponComponent>();
            CharacterBody m = TestWorld.SpawnMonster(new Vector3(5, 0, 0));
            body.healthComponent.TakeDamage(new DamageInfo { damage = 130f, attacker = m.gameObject });
            for (int i = 0; i < 5; i++) { Host.Step(10);  Log("thr " + wep.rageThreshold + " rage " + wep.rageValue + " B " + St(body, "Body") + " W " + St(body, "Weapon") + " en " + wep.isEnraged ); }
          }
        }
        [Fact]
        public void Probe2()
        {
            CharacterBody body = TestWorld.SpawnGhoul((TestWorld.Utility, 1u), (TestWorld.Special, 1u));
            Host.StepSeconds(5f);
            var wep = body.GetComponent<GhoulWeaponComponent>();
            CharacterBody m = TestWorld.SpawnMonster(new Vector3(5, 0, 0));
            Log("ms " + body.moveSpeed + " armor " + body.armor + " dmg " + body.damage);
            body.inputBank.skill3.PushState(true);
            Host.Step(2);
            Log("W " + St(body, "Weapon") + " block " + body.HasBuff(GhoulBuffs.blockBuff) + " ms " + body.moveSpeed + " armor " + body.armor);
            for (int i = 0; i < 5; i++) { body.healthComponent.TakeDamage(new DamageInfo { damage = 40f, attacker = m.gameObject }); Host.Step(); Log("rage " + wep.rageValue + " bd " + wep.blockedDamage + " hp " + body.healthComponent.health + " B " + St(body, "Body") + " W " + St(body, "Weapon")); }
            body.inputBank.skill3.PushState(false);
            for (int i = 0; i < 40; i++) { Host.Step(5); Log("rage " + wep.rageValue + " B " + St(body, "Body") + " W " + St(body, "Weapon") + " en " + wep.isEnraged + " p " + body.skillLocator.primary.skillDef?.skillName + " u " + body.skillLocator.utility.skillDef?.skillName + " s " + body.skillLocator.special.skillDef?.skillName); }
            Log(string.Join("\n", Host.Errors));
        }
        [Fact]
        public void Probe()
        {
            CharacterBody body = TestWorld.SpawnGhoul();
            var body1 = EntityStateMachine.FindByCustomName(body.gameObject, "Body");
            Log("state " + body1.state?.GetType());
            Log("inv " + body.HasBuff(LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility")));
            Host.StepSeconds(5f);
            Log("state " + body1.state?.GetType());
            Log("w " + EntityStateMachine.FindByCustomName(body.gameObject, "Weapon").state?.GetType());
            var wep = body.GetComponent<GhoulWeaponComponent>();
            Log("thr " + wep.rageThreshold + " full " + body.healthComponent.fullHealth);
            CharacterBody m = TestWorld.SpawnMonster(new Vector3(5, 0, 0));
            body.healthComponent.TakeDamage(new DamageInfo { damage = 10f, attacker = m.gameObject, position = body.corePosition });
            Log("rage " + wep.rageValue + " hp " + body.healthComponent.health);
            Log(string.Join("\n", Host.Errors));
            Assert.Empty(Host.Errors);
        }
    }
}
