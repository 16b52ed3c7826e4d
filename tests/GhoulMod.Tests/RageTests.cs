/*
 * Tests the rage meter held on GhoulWeaponComponent: gain from damage taken and dealt, the
 * threshold formulas, capping and draining, blocking, and the enrage that swaps skills until the
 * rage runs out. Hurt makes a hostile monster the attacker and returns the health actually lost,
 * so expected rage is computed from the damage after armour. Each test starts from a world reset
 * by the constructor.
 */
using System.Linq;
using EntityStates;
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

        // Hurts the body from a hostile monster; returns the health it lost.
        private static float Hurt(CharacterBody body, float damage)
        {
            float before = body.healthComponent.health;
            // A new monster at (5, 0, 0) is spawned for each call, so the hit always has a hostile
            // attacker.
            body.healthComponent.TakeDamage(new DamageInfo { damage = damage, attacker = TestWorld.SpawnMonster(new Vector3(5f, 0f, 0f)).gameObject });
            return before - body.healthComponent.health;
        }

        [Fact]
        public void SpawnedGhoulGainsRageFromDamageAndEnrages()
        {
            // A fresh spawn sits in GhoulSpawnState with hidden invincibility, and both weapon
            // machines are Idle.
            CharacterBody body = TestWorld.SpawnGhoul();
            BuffDef invincible = LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility");
            Assert.IsType<GhoulSpawnState>(TestWorld.State(body, "Body"));
            Assert.True(body.HasBuff(invincible));
            Assert.IsType<Idle>(TestWorld.State(body, "Weapon"));
            Assert.IsType<Idle>(TestWorld.State(body, "Weapon2"));

            // After 5 s the body is in the main state and the invincibility buff is gone.
            Host.StepSeconds(5f);
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
            Assert.False(body.HasBuff(invincible));
            var wep = body.GetComponent<GhoulWeaponComponent>();
            // Without the mutation, the threshold is 0.9 times full health.
            Assert.Equal(0.9f * body.healthComponent.fullHealth, wep.rageThreshold, 3);

            float dealt = Hurt(body, 10f);
            // Rage from damage taken is 1.1 times the health lost. For example, 10 lost gives 11
            // rage.
            Assert.Equal(dealt * 1.1f, wep.rageValue, 3);
            Hurt(body, 130f);
            // Two frames after the meter fills, the body enters EnrageTransitionIn, and 3 s later
            // it is back in the main state, enraged, with the enraged primary.
            Host.Step(2);
            Assert.IsType<EnrageTransitionIn>(TestWorld.State(body, "Body"));
            Host.StepSeconds(3f);
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
            Assert.True(wep.isEnraged);
            Assert.Same(GhoulSurvivor.tendrilSlapDef, body.skillLocator.primary.skillDef);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void HellishMutationThresholdIsByDamageAndItNeitherDrainsNorEnrages()
        {
            CharacterBody body = TestWorld.ReadyGhoul((TestWorld.Misc, 1u));
            var wep = body.GetComponent<GhoulWeaponComponent>();
            // With Hellish Mutation the threshold follows damage: (1 + damage) times 50. For
            // example, damage 12 gives 650.
            Assert.Equal((1f + body.damage) * 50f, wep.rageThreshold, 3);

            wep.rageValue = wep.rageThreshold * 2f;
            Host.StepSeconds(3f);
            // After 3 s, rage set to twice the threshold sits exactly at the threshold: it is
            // capped, it does not drain, and it does not enrage.
            Assert.Equal(wep.rageThreshold, wep.rageValue, 3);
            Assert.False(wep.isEnraged);
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
        }

        [Fact]
        public void BlockingCapsRageFromEachHitTalliesBlockedDamageAndHoldsOffEnrage()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            var wep = body.GetComponent<GhoulWeaponComponent>();
            body.inputBank.skill3.PushState(true);
            Host.Step(2);
            // Holding the utility button starts the block.
            Assert.IsType<BlockStart>(TestWorld.State(body, "Weapon"));

            float dealt = Hurt(body, 40f);
            // While blocking, rage is 1.4 times on top of the 1.1 times. For example, 10 lost
            // gives 15.4.
            Assert.Equal(dealt * 1.4f * 1.1f, wep.rageValue, 3);
            // blockedDamage adds 0.8 of the health lost.
            Assert.Equal(dealt * 0.8f, wep.blockedDamage, 3);
            float rage = wep.rageValue;
            dealt += Hurt(body, 120f);
            // A large hit while blocking gives at most 0.3 of the threshold in rage.
            Assert.Equal(rage + 0.3f * wep.rageThreshold, wep.rageValue, 3);
            // The tally keeps adding across hits: 0.8 of the total lost over both hits.
            Assert.Equal(dealt * 0.8f, wep.blockedDamage, 3);

            wep.rageValue = wep.rageThreshold;
            // Full rage while blocking does not enrage, even after five frames.
            Host.Step(5);
            Assert.False(wep.isEnraged);
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
        }

        // Hits dealt give rage by the hunger and hold off the drain for their grace; rage stays between zero and the threshold.
        [Fact]
        public void RageFromHitsDealtWaitsOutItsGraceThenDrainsAndIsClamped()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            var wep = body.GetComponent<GhoulWeaponComponent>();
            CharacterBody near = TestWorld.SpawnMonster(new Vector3(0f, 0f, 2f), 1000f);
            // Damage from another monster to near gives the ghoul no rage.
            near.healthComponent.TakeDamage(new DamageInfo { damage = 50f, attacker = TestWorld.SpawnMonster(new Vector3(5f, 0f, 0f)).gameObject });
            Assert.Equal(0f, wep.rageValue);

            // One Gnawing Hunger hit of 31.2.
            void Strike()
            {
                float health = near.healthComponent.health;
                body.inputBank.skill1.PushState(true);
                Host.Step();
                body.inputBank.skill1.PushState(false);
                // One frame of the press starts the strike. The loop then waits up to 50 frames
                // for near's health to drop, so each Strike lands exactly one hit.
                for (int i = 0; i < 50 && near.healthComponent.health == health; i++) Host.Step();
            }
            Strike();
            // Rage from a hit dealt is 0.3 of the damage: 31.2 times 0.3 gives 9.36.
            Assert.Equal(9.36f, wep.rageValue, 3);
            Host.StepSeconds(0.38f);
            // The rage holds through 0.38 s of grace and starts draining within three more frames.
            Assert.Equal(9.36f, wep.rageValue, 3);
            Host.Step(3);
            float rage = wep.rageValue;
            Assert.True(rage < 9.36f);
            Host.StepSeconds(0.5f);
            // The drain is 5% of the threshold per half second, checked to two decimals.
            Assert.Equal(rage - 0.05f * wep.rageThreshold, wep.rageValue, 2);
            Host.StepSeconds(1f);
            // A further second empties the meter, and rage stops at zero rather than going
            // negative.
            Assert.Equal(0f, wep.rageValue);

            body.AddTimedBuff(GhoulBuffs.hungerBuff, 3f);
            Strike();
            // The hunger buff multiplies the gain by 2.2: 9.36 times 2.2 gives 20.592.
            Assert.Equal(9.36f * 2.2f, wep.rageValue, 3);

            Hurt(body, 130f);
            // A large hit can push rage over the threshold for a moment; the next frame clamps it
            // back exactly to the threshold.
            Assert.True(wep.rageValue > wep.rageThreshold);
            Host.Step();
            Assert.Equal(wep.rageThreshold, wep.rageValue);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EnrageOverridesSkillsUntilRageRunsOut(bool altSkills)
        {
            // Granting this unlock lets the alternate special be chosen.
            TestWorld.User.userProfile.GrantUnlockable(GhoulUnlockables.frenzyKillUnlockableDef);
            uint v = altSkills ? 1u : 0u;
            // v picks variant 0 or 1 for both the utility and the special.
            CharacterBody body = TestWorld.ReadyGhoul((TestWorld.Utility, v), (TestWorld.Special, v));
            var wep = body.GetComponent<GhoulWeaponComponent>();
            var hurt = body.GetComponent<SetStateOnHurt>();
            var model = body.modelLocator.modelTransform.GetComponent<CharacterModel>();
            var skills = body.skillLocator;
            // The skills are saved before the enrage so the test can check later that all three
            // come back.
            var baseSkills = new[] { skills.primary.skillDef, skills.utility.skillDef, skills.special.skillDef };
            TestWorld.Enrage(body);

            Assert.Same(GhoulSurvivor.tendrilSlapDef, skills.primary.skillDef);
            Assert.Same(altSkills ? GhoulSurvivor.pointSlamSkillDef : GhoulSurvivor.spinSkillDef, skills.utility.skillDef);
            Assert.Same(altSkills ? GhoulSurvivor.bingeSkillDef : GhoulSurvivor.slamSkillDef, skills.special.skillDef);
            // While enraged, the body can be neither stunned nor frozen.
            Assert.False(hurt.canBeStunned || hurt.canBeFrozen);
            // Exactly one temporary overlay uses the target overlay material.
            TemporaryOverlayInstance overlay = model.temporaryOverlays.Single(o => o.originalMaterial == GhoulAssets.targetOverlayMat);

            // The loop steps until enrage ends, with a 1000-frame cap so a stuck enrage fails the
            // test instead of hanging.
            for (int i = 0; i < 1000 && wep.isEnraged; i++) Host.Step();
            // One more frame lets the body settle into the main state before the checks.
            Host.Step();
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
            Assert.Equal(baseSkills, new[] { skills.primary.skillDef, skills.utility.skillDef, skills.special.skillDef });
            Assert.True(hurt.canBeStunned && hurt.canBeFrozen);
            // When the enrage ends, the overlay's duration is set to 2 and the overlay leaves the
            // model's list.
            Assert.Equal(2f, overlay.duration);
            Assert.DoesNotContain(overlay, model.temporaryOverlays);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void StatsHookArmoursAndSlowsTheBlockAndSpeedsEnragedSprint()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            body.isSprinting = true;
            // A ghoul sprints at 1.45 times its base speed.
            Assert.Equal(body.baseMoveSpeed * 1.45f, body.moveSpeed, 3);
            body.inputBank.skill3.PushState(true);
            Host.Step(2);
            // Blocking adds 125 armour and divides the sprinting speed by 1.3.
            Assert.Equal(body.baseArmor + 125f, body.armor);
            Assert.Equal(body.baseMoveSpeed / 1.3f, body.moveSpeed, 3);
            body.inputBank.skill3.PushState(false);
            Host.StepSeconds(4f);
            // Four seconds after the button is let go the armour is back at its base value.
            Assert.Equal(body.baseArmor, body.armor);

            TestWorld.Enrage(body);
            body.isSprinting = true;
            // Enrage adds 0.57 to the sprint multiplier, so the speed is 2.02 times the base.
            Assert.Equal(body.baseMoveSpeed * (1.45f + 0.57f), body.moveSpeed, 3);
        }
    }
}
