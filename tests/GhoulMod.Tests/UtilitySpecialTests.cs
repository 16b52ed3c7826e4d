/*
 * Tests the ghoul's utility and special skills by pressing their buttons in a game world stepped
 * frame by frame. Each test resets the world, readies a ghoul, places Lemurian targets a given
 * distance along +z, and checks states, damage, healing, buffs and rage afterwards. Expected
 * damage is written as a coefficient times body.damage, and healing as a share of fullHealth added
 * to the health left after a 50-damage hit. OnRemotePeer runs some skills again as a
 * non-authoritative peer to show that damage happens only once.
 */
using System.Linq;
using EntityStates;
using GhoulMod.Survivors.Ghoul;
using GhoulMod.Survivors.Ghoul.Components;
using GhoulMod.Survivors.Ghoul.SkillStates;
using RoR2;
using RoR2.Projectile;
using Stubs;
using UnityEngine;
using Xunit;

namespace GhoulMod.Tests
{
    /// <summary>
    /// Shares the "Ghoul" collection so these tests run one at a time with the other classes that
    /// change the same static world.
    /// </summary>
    [Collection("Ghoul")]
    public class UtilitySpecialTests
    {
        /// <summary>
        /// Taking the fixture ties the class to the collection's shared setup; the constructor only
        /// resets the world.
        /// </summary>
        public UtilitySpecialTests(GhoulFixture fixture)
        {
            Host.ResetWorld();
        }

        /// <summary>
        /// One frame pressed, then one frame released, so a skill that ends or chooses its path on
        /// release sees a short tap.
        /// </summary>
        private static void Tap(ref InputBankTest.ButtonState button)
        {
            button.PushState(true);
            Host.Step();
            button.PushState(false);
            Host.Step();
        }


        /// <summary>
        /// Unity's bool check is false for a destroyed body, so a killed target reads as 0 health.
        /// </summary>
        private static float Health(CharacterBody body) => body ? body.healthComponent.health : 0f;

        [Fact]
        public void RetaliateBlocksWhileHeldThenSpinsThroughWhatItMeets()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            GhoulWeaponComponent wep = body.GetComponent<GhoulWeaponComponent>();
            CharacterBody near = TestWorld.SpawnMonster(new Vector3(0f, 0f, 3f)), aside = TestWorld.SpawnMonster(new Vector3(30f, 0f, 0f));
            body.inputBank.skill3.PushState(true);
            // Holding the utility for two frames puts the Weapon machine into BlockStart.
            Host.Step(2);
            Assert.IsType<BlockStart>(TestWorld.State(body, "Weapon"));
            body.healthComponent.TakeDamage(new DamageInfo { damage = 50f });
            float hurt = body.healthComponent.health;
            // While blocking, 80% of the health actually lost counts as blocked damage; a 10-point
            // loss gives 8.
            Assert.Equal(0.8f * (body.healthComponent.fullHealth - hurt), wep.blockedDamage, 3);

            Host.StepSeconds(0.3f);
            body.inputBank.skill3.PushState(false);
            // After the release the spin hits only the monster 3 m away for 3.4 × damage, heals
            // 10% of full health, removes the block buff and clears the blocked damage.
            Host.StepSeconds(1f);
            Assert.Equal(100f - 3.4f * body.damage, Health(near), 3);
            Assert.Equal(100f, Health(aside));
            Assert.Equal(hurt + 0.1f * body.healthComponent.fullHealth, body.healthComponent.health, 3);
            Assert.False(body.HasBuff(GhoulBuffs.blockBuff));
            Assert.Equal(0f, wep.blockedDamage);
        }

        [Fact]
        public void BlockEndsOnReleaseOnlyAfterItsMinimumOrElseAtItsEndFasterTheLongerHeld()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            Tap(ref body.inputBank.skill3);
            Host.StepSeconds(0.2f);
            // Released early, the block still lasts 0.2 s because it has a minimum time; by 0.3 s
            // it has become a spin.
            Assert.IsType<BlockStart>(TestWorld.State(body, "Weapon"));
            Host.StepSeconds(0.1f);
            float tapped = Assert.IsType<EnragedSpin>(TestWorld.State(body, "Weapon")).initialSpeed;

            Host.StepSeconds(8f);
            body.inputBank.skill3.PushState(true);
            // Held just short of baseDuration the block continues; 0.2 s later it has ended by
            // itself.
            Host.StepSeconds(BlockStart.baseDuration - 0.1f);
            Assert.IsType<BlockStart>(TestWorld.State(body, "Weapon"));
            Host.StepSeconds(0.2f);
            float held = Assert.IsType<EnragedSpin>(TestWorld.State(body, "Weapon")).initialSpeed;
            // A full hold gives a spin speed of maxSpeed × baseMoveSpeed.
            Assert.Equal(BlockStart.maxSpeed * body.baseMoveSpeed, held, 1);
            // The tapped spin is positive but no faster than a quarter of the full one.
            Assert.InRange(tapped, 0.1f, held / 4f);
        }

        [Fact]
        public void KebabAbsorbsForFourSecondsThenCountersWithWhatItAbsorbed()
        {
            // Utility variant 1 is the absorbing block.
            CharacterBody body = TestWorld.ReadyGhoul((TestWorld.Utility, 1u));
            CharacterBody near = TestWorld.SpawnMonster(new Vector3(0f, 0f, 3f), 300f);
            body.inputBank.skill3.PushState(true);
            Host.Step();
            body.healthComponent.TakeDamage(new DamageInfo { damage = 50f });
            // The damage absorbed from the 50-point hit is recorded to check the counter's extra
            // damage.
            float hurt = body.healthComponent.health, absorbed = body.GetComponent<GhoulWeaponComponent>().blockedDamage;
            Host.StepSeconds(3.8f);
            // Still absorbing at 3.8 s and countering by 4.1 s, so the absorb lasts about four
            // seconds.
            Assert.IsType<AltBlock>(TestWorld.State(body, "Weapon"));
            Host.StepSeconds(0.3f);
            Assert.IsType<BlockCounter>(TestWorld.State(body, "Weapon"));
            Host.StepSeconds(1f);
            // The counter deals 4 × damage plus everything it absorbed, and heals 15% of full
            // health.
            Assert.Equal(300f - 4f * body.damage - absorbed, Health(near), 3);
            Assert.Equal(hurt + 0.15f * body.healthComponent.fullHealth, body.healthComponent.health, 3);

            CharacterBody plain = TestWorld.ReadyGhoul();
            plain.inputBank.skill3.PushState(true);
            Host.StepSeconds(2.1f);
            // The default block held for 2.1 s has already turned into a spin.
            Assert.IsType<EnragedSpin>(TestWorld.State(plain, "Weapon"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EnragedGormandKeepsFeralRageOnAHitAndEndsItOnAMiss(bool enemyInReach)
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            // Feral Rage swaps the utility to GhoulSpin.
            GhoulWeaponComponent wep = TestWorld.Enrage(body);
            CharacterBody near = enemyInReach ? TestWorld.SpawnMonster(new Vector3(0f, 0f, 3f)) : null;
            Assert.Equal("GhoulSpin", body.skillLocator.utility.skillDef.skillName);
            Tap(ref body.inputBank.skill3);
            Assert.IsType<EnragedSpin>(TestWorld.State(body, "Body"));
            Host.StepSeconds(1.2f);
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
            // A hit keeps the ghoul enraged with GhoulSpin; a miss ends the rage, sets rage to 0
            // and restores GhoulBlock.
            Assert.Equal(enemyInReach, wep.isEnraged);
            Assert.Equal(enemyInReach ? "GhoulSpin" : "GhoulBlock", body.skillLocator.utility.skillDef.skillName);
            if (enemyInReach) Assert.Equal(100f - 4f * body.damage, Health(near), 3);
            else Assert.Equal(0f, wep.rageValue);
        }

        [Fact]
        public void EnragedDevourLaunchesThenPullsDownToWhereItAims()
        {
            CharacterBody body = TestWorld.ReadyGhoul((TestWorld.Utility, 1u));
            // A slab from 20 m to 21 m high covers the area above the ghoul.
            Host.PlaceWorldBox(new Vector3(0f, 20.5f, 0f), new Vector3(400f, 1f, 400f));
            TestWorld.Enrage(body);
            Assert.Equal("GhoulAltSlam", body.skillLocator.utility.skillDef.skillName);
            // Aims 45° down and forward, so the pull down heads toward +z.
            body.inputBank.aimDirection = new Vector3(0f, -1f, 1f).normalized;
            Tap(ref body.inputBank.skill3);
            Assert.IsType<EnragedLaunch>(TestWorld.State(body, "Body"));
            Host.StepSeconds(0.65f);
            Assert.IsType<EnragedLaunchAir>(TestWorld.State(body, "Body"));
            Assert.True(body.transform.position.y > 10f);
            // Allows up to 25 frames for the air state to end on landing.
            for (int i = 0; i < 25 && TestWorld.State(body, "Body") is EnragedLaunchAir; i++) Host.Step();
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
            Assert.InRange(body.transform.position.y, -0.1f, 0.1f);
            // The landing is on the ground, between 15 m and 30 m forward.
            Assert.InRange(body.transform.position.z, 15f, 30f);
        }

        [Theory]
        [InlineData(50f)]
        [InlineData(300f)]
        [InlineData(0f)]
        public void FeedingFrenzyDashesToABodyAndShootsItAKillResettingCooldowns(float health)
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            GhoulWeaponComponent wep = body.GetComponent<GhoulWeaponComponent>();
            CharacterBody prey = health > 0f ? TestWorld.SpawnMonster(new Vector3(0f, 0f, 6f), health) : null;
            body.healthComponent.TakeDamage(new DamageInfo { damage = 50f });
            float hurt = body.healthComponent.health;
            // With no utility stock, a restored charge shows up as stock 1.
            body.skillLocator.utility.stock = 0;
            Tap(ref body.inputBank.skill4);
            float rage = wep.rageValue;
            Host.StepSeconds(0.55f);
            // A target dies when its health is at most 6.25 × damage; at a body.damage of 12 that
            // limit is 75, so the 50-health target dies and the 300-health one survives.
            bool killed = health > 0f && health <= 6.25f * body.damage;
            // A kill gives one charge back to both the special and the utility.
            Assert.Equal(killed ? 1 : 0, body.skillLocator.special.stock);
            Assert.Equal(killed ? 1 : 0, body.skillLocator.utility.stock);
            if (health == 0f)
            {
                Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
                float z = body.transform.position.z;
                Host.StepSeconds(8f);
                // With no target the ghoul stays in its main state and moves less than 5 m in 8 s.
                Assert.InRange(body.transform.position.z, z, z + 5f);
                return;
            }
            Assert.IsType<DashAttack>(TestWorld.State(body, "Body"));
            Assert.Equal(killed ? 0f : health - 6.25f * body.damage, Health(prey), 3);
            Assert.Equal(hurt + 0.07f * body.healthComponent.fullHealth, body.healthComponent.health, 3);
            // Rage drops by 8% of the threshold and gains 30% of the damage dealt, which is capped
            // at the target's health.
            Assert.Equal(rage - wep.rageThreshold * 0.08f + 0.3f * Mathf.Min(health, 6.25f * body.damage), wep.rageValue, 3);
        }

        [Fact]
        public void TantalizeNeedsItsUnlockAndFeedsTheHunger()
        {
            TestWorld.SpawnGhoul();
            LocalUser fresh = Host.AddLocalUser("Fresh");
            // A new user who lacks the unlock and picks variant 1 still spawns with GhoulFrenzy.
            fresh.userProfile.loadout.bodyLoadoutManager.SetSkillVariant(BodyCatalog.FindBodyIndex("WelrerenGhoulBody"), TestWorld.Special, 1);
            Assert.Equal("GhoulFrenzy", Host.SpawnPlayer(fresh, "WelrerenGhoulBody", new Vector3(-50f, 0f, 0f)).GetBody().skillLocator.special.skillDef.skillName);

            TestWorld.User.userProfile.GrantUnlockable(GhoulUnlockables.frenzyKillUnlockableDef);
            CharacterBody body = TestWorld.ReadyGhoul((TestWorld.Special, 1u));
            // Both targets stand within reach in front of the ghoul.
            CharacterBody[] prey = { TestWorld.SpawnMonster(new Vector3(0f, 0f, 2f)), TestWorld.SpawnMonster(new Vector3(0.5f, 0f, 3f)) };
            body.healthComponent.TakeDamage(new DamageInfo { damage = 50f });
            float hurt = body.healthComponent.health;
            Tap(ref body.inputBank.skill4);
            Assert.IsType<Tantalize>(TestWorld.State(body, "Weapon"));
            Host.StepSeconds(1f);
            // Each target takes two hits of 1.8 × damage, and the ghoul heals 15% of full health.
            Assert.All(prey, p => Assert.Equal(100f - 2f * 1.8f * body.damage, Health(p), 3));
            Assert.Equal(hurt + 0.15f * body.healthComponent.fullHealth, body.healthComponent.health, 3);
            // The hunger buff is present after 1 s and gone by 3.5 s.
            Assert.True(body.HasBuff(GhoulBuffs.hungerBuff));
            Host.StepSeconds(2.5f);
            Assert.False(body.HasBuff(GhoulBuffs.hungerBuff));

            // Run again on a peer with no authority, the skill leaves both targets' health
            // unchanged.
            TestWorld.OnRemotePeer(body, "Weapon", new Tantalize(), 1f);
            Assert.All(prey, p => Assert.Equal(100f - 2f * 1.8f * body.damage, Health(p), 3));
        }

        [Fact]
        public void EnragedGorgeSlamsWhereItLands()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            TestWorld.Enrage(body);
            CharacterBody near = TestWorld.SpawnMonster(new Vector3(0f, 0f, 5f), 200f), far = TestWorld.SpawnMonster(new Vector3(0f, 0f, 30f));
            float hurt = body.healthComponent.health;
            Tap(ref body.inputBank.skill4);
            Assert.IsType<SlamFall>(TestWorld.State(body, "Body"));
            Host.StepSeconds(1f);
            Assert.IsType<GhoulMainState>(TestWorld.State(body, "Body"));
            Assert.Equal(200f - 12f * body.damage, Health(near), 3);
            Assert.Equal(100f, Health(far));
            Assert.Equal(hurt + 0.15f * body.healthComponent.fullHealth, body.healthComponent.health, 3);
        }

        [Fact]
        public void BingeBitesFourTimes()
        {
            TestWorld.User.userProfile.GrantUnlockable(GhoulUnlockables.frenzyKillUnlockableDef);
            CharacterBody body = TestWorld.ReadyGhoul((TestWorld.Special, 1u));
            TestWorld.Enrage(body);
            CharacterBody near = TestWorld.SpawnMonster(new Vector3(0f, 0f, 1f), 300f);
            float hurt = body.healthComponent.health;
            Tap(ref body.inputBank.skill4);
            Assert.IsType<Binge>(TestWorld.State(body, "Weapon"));
            Host.StepSeconds(2f);
            Assert.Equal(300f - 4f * 2.8f * body.damage, Health(near), 3);
            // Each of four bites deals 2.8 × damage and heals 20% of full health, capped at full
            // health.
            Assert.Equal(Mathf.Min(hurt + 4 * 0.2f * body.healthComponent.fullHealth, body.healthComponent.fullHealth), body.healthComponent.health, 3);

            // As a remote peer, Binge deals no further damage.
            TestWorld.OnRemotePeer(body, "Weapon", new Binge(), 2f);
            Assert.Equal(300f - 4f * 2.8f * body.damage, Health(near), 3);
        }

        [Fact]
        public void LordsVisageFiresAFanOfSpikeProjectiles()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            body.inventory.GiveItem(GhoulItems.overlordItemDef);
            // One step lets the item take effect before the special is pressed.
            Host.Step();
            Tap(ref body.inputBank.skill4);
            Assert.IsType<ShootImpSpike>(TestWorld.State(body, "Body"));
            Host.StepSeconds(0.25f);
            ProjectileDamage[] spikes = Object.FindObjectsOfType<ProjectileDamage>();
            // Six projectiles exist in the scene, each carrying 2.5 × damage.
            Assert.Equal(6, spikes.Length);
            Assert.All(spikes, s => Assert.Equal(2.5f * body.damage, s.damage, 3));
            // A monster placed 10 m ahead after firing takes exactly one spike.
            CharacterBody hit = TestWorld.SpawnMonster(new Vector3(0f, 0f, 10f));
            Host.StepSeconds(0.5f);
            Assert.Equal(100f - 2.5f * body.damage, Health(hit), 3);
        }
    }
}
