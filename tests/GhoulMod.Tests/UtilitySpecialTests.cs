using System;
using System.Linq;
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
    public class UtilitySpecialTests
    {
        public UtilitySpecialTests(GhoulFixture fixture)
        {
            Host.ResetWorld();
        }

        static void Log(string s) => System.IO.File.AppendAllText("/work/dev/j7/probe.txt", s + "\n");
        static string St(CharacterBody b, string m) => EntityStateMachine.FindByCustomName(b.gameObject, m).state?.GetType().Name;
        static string Dump(CharacterBody body, CharacterBody[] ms)
        {
            var wep = body.GetComponent<GhoulWeaponComponent>();
            return $"t={Time.time:F2} B {St(body, "Body")} W {St(body, "Weapon")} pos {body.transform.position} hp {body.healthComponent.health:F1}/{body.healthComponent.fullHealth} rage {wep.rageValue:F1} en {wep.isEnraged} bd {wep.blockedDamage} block {body.HasBuff(GhoulBuffs.blockBuff)} arm {body.armor} ms {body.moveSpeed:F2} u {body.skillLocator.utility.skillDef?.skillName}/{body.skillLocator.utility.stock} s {body.skillLocator.special.skillDef?.skillName}/{body.skillLocator.special.stock} m: " + string.Join(",", ms.Select(m => m ? m.healthComponent.health.ToString("F1") + "@" + m.transform.position : "dead"));
        }

        [Fact]
        public void ProbeBlock()
        {
            foreach (uint v in new uint[] { 0, 1 })
            {
                Log("=== utility " + v);
                CharacterBody body = TestWorld.SpawnGhoul((TestWorld.Utility, v));
                Host.StepSeconds(5f);
                var ms = new[] { TestWorld.SpawnMonster(new Vector3(0, 0, 3)), TestWorld.SpawnMonster(new Vector3(0, 0, 30)) };
                Log(Dump(body, ms));
                body.inputBank.skill3.PushState(true);
                Host.Step(2);
                Log(Dump(body, ms));
                body.healthComponent.TakeDamage(new DamageInfo { damage = 40f, attacker = ms[0].gameObject });
                Host.Step(20);
                Log(Dump(body, ms));
                body.inputBank.skill3.PushState(false);
                for (int i = 0; i < 30; i++) { Host.Step(3); Log(Dump(body, ms)); }
                Log(string.Join("\n", Host.Errors));
            }
        }
    }
}
