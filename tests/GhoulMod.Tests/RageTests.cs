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

        private static EntityState State(CharacterBody body, string machine) => EntityStateMachine.FindByCustomName(body.gameObject, machine).state;

        // Hurts the body from a hostile monster; returns the health it lost.
        private static float Hurt(CharacterBody body, float damage)
        {
            float before = body.healthComponent.health;
            body.healthComponent.TakeDamage(new DamageInfo { damage = damage, attacker = TestWorld.SpawnMonster(new Vector3(5f, 0f, 0f)).gameObject });
            return before - body.healthComponent.health;
        }

        // The ghoul in GhoulMainState, past its spawn.
        private static CharacterBody Ready(params (int, uint)[] variants)
        {
            CharacterBody body = TestWorld.SpawnGhoul(variants);
            Host.StepSeconds(5f);
            return body;
        }

        [Fact]
        public void SpawnedGhoulGainsRageFromDamageAndEnrages()
        {
            CharacterBody body = TestWorld.SpawnGhoul();
            BuffDef invincible = LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility");
            Assert.IsType<GhoulSpawnState>(State(body, "Body"));
            Assert.True(body.HasBuff(invincible));
            Assert.IsType<Idle>(State(body, "Weapon"));
            Assert.IsType<Idle>(State(body, "Weapon2"));

            Host.StepSeconds(5f);
            Assert.IsType<GhoulMainState>(State(body, "Body"));
            Assert.False(body.HasBuff(invincible));
            var wep = body.GetComponent<GhoulWeaponComponent>();
            Assert.Equal(0.9f * body.healthComponent.fullHealth, wep.rageThreshold, 3);

            float dealt = Hurt(body, 10f);
            Assert.Equal(dealt * 1.1f, wep.rageValue, 3);
            Hurt(body, 130f);
            Host.Step(2);
            Assert.IsType<EnrageTransitionIn>(State(body, "Body"));
            Host.StepSeconds(3f);
            Assert.IsType<GhoulMainState>(State(body, "Body"));
            Assert.True(wep.isEnraged);
            Assert.Same(GhoulSurvivor.tendrilSlapDef, body.skillLocator.primary.skillDef);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void HellishMutationThresholdIsByDamageAndItNeitherDrainsNorEnrages()
        {
            CharacterBody body = Ready((TestWorld.Misc, 1u));
            var wep = body.GetComponent<GhoulWeaponComponent>();
            Assert.Equal((1f + body.damage) * 50f, wep.rageThreshold, 3);

            wep.rageValue = wep.rageThreshold * 2f;
            Host.StepSeconds(3f);
            Assert.Equal(wep.rageThreshold, wep.rageValue, 3);
            Assert.False(wep.isEnraged);
            Assert.IsType<GhoulMainState>(State(body, "Body"));
        }

        [Fact]
        public void BlockingCapsRageFromEachHitTalliesBlockedDamageAndHoldsOffEnrage()
        {
            CharacterBody body = Ready();
            var wep = body.GetComponent<GhoulWeaponComponent>();
            body.inputBank.skill3.PushState(true);
            Host.Step(2);
            Assert.IsType<BlockStart>(State(body, "Weapon"));

            float dealt = Hurt(body, 40f);
            Assert.Equal(dealt * 1.4f * 1.1f, wep.rageValue, 3);
            Assert.Equal(dealt * 0.8f, wep.blockedDamage, 3);
            float rage = wep.rageValue;
            dealt += Hurt(body, 120f);
            Assert.Equal(rage + 0.3f * wep.rageThreshold, wep.rageValue, 3);
            Assert.Equal(dealt * 0.8f, wep.blockedDamage, 3);

            wep.rageValue = wep.rageThreshold;
            Host.Step(5);
            Assert.False(wep.isEnraged);
            Assert.IsType<GhoulMainState>(State(body, "Body"));
        }

        [Fact]
        public void RageDrainsAfterGraceAndIsClampedToZeroAndThreshold()
        {
            CharacterBody body = Ready();
            var wep = body.GetComponent<GhoulWeaponComponent>();
            wep.AddEnraged(100f, 1f);
            Assert.Equal(30f, wep.rageValue, 3);
            Host.StepSeconds(1.3f);
            Assert.Equal(30f, wep.rageValue, 3);
            Host.StepSeconds(0.2f);
            float rage = wep.rageValue;
            Host.StepSeconds(1f);
            Assert.Equal(rage - 0.1f * wep.rageThreshold, wep.rageValue, 2);
            Host.StepSeconds(3f);
            Assert.Equal(0f, wep.rageValue);

            Hurt(body, 130f);
            Assert.True(wep.rageValue > wep.rageThreshold);
            Host.Step();
            Assert.Equal(wep.rageThreshold, wep.rageValue);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EnrageOverridesSkillsUntilRageRunsOut(bool altSkills)
        {
            TestWorld.User.userProfile.GrantUnlockable(GhoulUnlockables.frenzyKillUnlockableDef);
            uint v = altSkills ? 1u : 0u;
            CharacterBody body = Ready((TestWorld.Utility, v), (TestWorld.Special, v));
            var wep = body.GetComponent<GhoulWeaponComponent>();
            var hurt = body.GetComponent<SetStateOnHurt>();
            var model = body.modelLocator.modelTransform.GetComponent<CharacterModel>();
            var skills = body.skillLocator;
            var baseSkills = new[] { skills.primary.skillDef, skills.utility.skillDef, skills.special.skillDef };
            Hurt(body, 130f);
            Host.StepSeconds(3f);

            Assert.Same(GhoulSurvivor.tendrilSlapDef, skills.primary.skillDef);
            Assert.Same(altSkills ? GhoulSurvivor.pointSlamSkillDef : GhoulSurvivor.spinSkillDef, skills.utility.skillDef);
            Assert.Same(altSkills ? GhoulSurvivor.bingeSkillDef : GhoulSurvivor.slamSkillDef, skills.special.skillDef);
            Assert.False(hurt.canBeStunned || hurt.canBeFrozen);
            TemporaryOverlayInstance overlay = model.temporaryOverlays.Single(o => o.originalMaterial == GhoulAssets.targetOverlayMat);

            for (int i = 0; i < 1000 && wep.isEnraged; i++) Host.Step();
            Host.Step();
            Assert.IsType<GhoulMainState>(State(body, "Body"));
            Assert.Equal(baseSkills, new[] { skills.primary.skillDef, skills.utility.skillDef, skills.special.skillDef });
            Assert.True(hurt.canBeStunned && hurt.canBeFrozen);
            Assert.Equal(2f, overlay.duration);
            Assert.DoesNotContain(overlay, model.temporaryOverlays);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void StatsHookArmoursAndSlowsTheBlockAndSpeedsEnragedSprint()
        {
            CharacterBody body = Ready();
            body.isSprinting = true;
            Assert.Equal(body.baseMoveSpeed * 1.45f, body.moveSpeed, 3);
            body.inputBank.skill3.PushState(true);
            Host.Step(2);
            Assert.Equal(body.baseArmor + 125f, body.armor);
            Assert.Equal(body.baseMoveSpeed / 1.3f, body.moveSpeed, 3);
            body.inputBank.skill3.PushState(false);
            Host.StepSeconds(4f);
            Assert.Equal(body.baseArmor, body.armor);

            Hurt(body, 130f);
            Host.StepSeconds(3f);
            body.isSprinting = true;
            Assert.Equal(body.baseMoveSpeed * (1.45f + 0.57f), body.moveSpeed, 3);
        }
    }
}
