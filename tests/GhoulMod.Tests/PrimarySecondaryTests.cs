/*
 * Tests the primary stab and the enraged sweep, and both secondary variants: the lunge grapple and
 * Hollow Agility. Each test pushes input-bank button states, steps the host world, and then reads
 * the entity state machines, monster health and the ghoul's healing. Ghoul picks the secondary
 * variant and hurts the body first so that heals show. Watch records the order of states on one
 * machine, and Press toggles the secondary button and waits two frames. Every test begins from a
 * world reset by the constructor.
 */
using System;
using System.Collections.Generic;
using EntityStates;
using GhoulMod.Survivors.Ghoul.Components;
using GhoulMod.Survivors.Ghoul.SkillStates;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RoR2;
using Stubs;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace GhoulMod.Tests
{
    [Collection("Ghoul")]
    public class PrimarySecondaryTests
    {
        public PrimarySecondaryTests(GhoulFixture fixture)
        {
            Host.ResetWorld();
        }

        // A player's ghoul past its spawn state, hurt so that heals show.
        private static CharacterBody Ghoul(uint secondary = 0)
        {
            // The variant index selects the secondary: 0 gives the lunge (BaseGrappleState) and 1
            // gives Hollow Agility (AltGrapple).
            CharacterBody body = TestWorld.ReadyGhoul((TestWorld.Secondary, secondary));
            // The damage has no attacker and only lowers health, so that heals are not lost at
            // full health.
            body.healthComponent.TakeDamage(new DamageInfo { damage = 50f });
            return body;
        }

        // Steps the frames and lists the states the machine goes through.
        private static List<Type> Watch(CharacterBody body, string machine, int frames)
        {
            var seen = new List<Type>();
            for (int i = 0; i < frames; i++)
            {
                Host.Step();
                Type type = TestWorld.State(body, machine).GetType();
                // Runs of the same state are collapsed into one entry. For example, 20 frames of
                // grapple followed by idle give [BaseGrappleState, Idle]. A state entered again
                // after another state appears again.
                if (seen.Count == 0 || seen[seen.Count - 1] != type) seen.Add(type);
            }
            return seen;
        }

        private static void Press(InputBankTest bank, bool down)
        {
            // Two frames pass after each push before the caller reads the state.
            bank.skill2.PushState(down);
            Host.Step(2);
        }

        [Fact]
        public void HeldPrimaryStabsInAlternatingStepsAndHealsOnHitsOnly()
        {
            CharacterBody body = Ghoul();
            // near stands on the aim line at x = -2. ahead stands at z = 2, off that line, and
            // must take no damage from the stab.
            CharacterBody near = TestWorld.SpawnMonster(new Vector3(-2, 0, 0), 1000f), ahead = TestWorld.SpawnMonster(new Vector3(0, 0, 2), 1000f);
            body.inputBank.aimDirection = new Vector3(-1, 0, 0);
            float health = body.healthComponent.health, full = body.healthComponent.fullHealth;
            var swings = new List<int>();

            body.inputBank.skill1.PushState(true);
            for (int i = 0; i < 45; i++)
            {
                Host.Step();
                // A swing is recorded only when its swingIndex differs from the last one, so 45
                // frames of holding give the sequence of alternating steps.
                if (TestWorld.State(body, "Weapon") is TentacleStrike strike && (swings.Count == 0 || swings[swings.Count - 1] != strike.swingIndex)) swings.Add(strike.swingIndex);
            }
            body.inputBank.skill1.PushState(false);
            Host.StepSeconds(1f);

            // Holding for 45 frames gives exactly two swings, index 0 and then index 1.
            Assert.Equal(new[] { 0, 1 }, swings);
            // Each swing deals 2.6 times the body's damage, and both hit.
            Assert.Equal(1000f - 2 * 2.6f * body.damage, near.healthComponent.health, 3);
            Assert.Equal(1000f, ahead.healthComponent.health);
            // Each hit heals 3% of full health, so two hits heal 6%.
            Assert.Equal(health + 2 * 0.03f * full, body.healthComponent.health, 3);

            // At x = -10, near is out of reach, so this swing hits nothing.
            near.transform.position = new Vector3(-10, 0, 0);
            body.inputBank.skill1.PushState(true);
            Host.Step(2);
            Assert.IsType<TentacleStrike>(TestWorld.State(body, "Weapon"));
            body.inputBank.skill1.PushState(false);
            Host.StepSeconds(1f);
            // Health is unchanged from after the two hits, so a swing heals only when it hits.
            Assert.Equal(health + 2 * 0.03f * full, body.healthComponent.health, 3);
        }

        [Fact]
        public void EnragedPrimaryIsTenderizeSweepingWideAndHealingMore()
        {
            CharacterBody body = TestWorld.ReadyGhoul();
            Assert.True(TestWorld.Enrage(body).isEnraged);
            // The monster stands at (2.5, 0, 2), off to the side, so hitting it shows how wide the
            // sweep reaches.
            CharacterBody aside = TestWorld.SpawnMonster(new Vector3(2.5f, 0, 2), 1000f);
            float health = body.healthComponent.health;

            body.inputBank.skill1.PushState(true);
            Host.Step(2);
            Assert.IsType<TentacleSweep>(TestWorld.State(body, "Weapon"));
            body.inputBank.skill1.PushState(false);
            Host.StepSeconds(1f);

            // One sweep deals 3.6 times the damage and heals 4% of full health.
            Assert.Equal(1000f - 3.6f * body.damage, aside.healthComponent.health, 3);
            Assert.Equal(health + 0.04f * body.healthComponent.fullHealth, body.healthComponent.health, 3);
        }

        [Fact]
        public void LungeLatchesOnAWallSpendsAStockAndPullsUntilArrival()
        {
            CharacterBody body = Ghoul();
            // The wall is centred at z = 20 and is 1 unit thick, so its near face is at z = 19.5.
            Host.PlaceWorldBox(new Vector3(0, 5, 20), new Vector3(10, 10, 1));
            body.inputBank.aimDirection = new Vector3(0, 0.1f, 1).normalized;

            Press(body.inputBank, true);
            var lunge = Assert.IsType<BaseGrappleState>(TestWorld.State(body, "Weapon"));
            // The latch point is that near face: 20 minus half of 1 gives 19.5.
            Assert.Equal(19.5f, lunge.latchPos.z, 3);
            // The lunge spends its one stock when it latches.
            Assert.Equal(0, body.skillLocator.secondary.stock);

            // Within 50 frames the weapon machine goes from the grapple straight to Idle, and the
            // body is pulled past z = 15.
            Assert.Equal(new[] { typeof(BaseGrappleState), typeof(Idle) }, Watch(body, "Weapon", 50));
            Assert.True(body.transform.position.z > 15f);
        }

        [Fact]
        public void LungeLetGoEndsOnlyAfterHalfASecond()
        {
            CharacterBody body = Ghoul();
            // The wall at z = 55 is far enough away that the pull cannot arrive before the
            // release.
            Host.PlaceWorldBox(new Vector3(0, 5, 55), new Vector3(10, 10, 1));

            Press(body.inputBank, true);
            Press(body.inputBank, false);
            // After the button is let go the grapple still holds at 0.4 s and has ended by 0.6 s,
            // which brackets the half-second minimum.
            Host.StepSeconds(0.4f);
            Assert.IsType<BaseGrappleState>(TestWorld.State(body, "Weapon"));
            Host.StepSeconds(0.2f);

            Assert.IsType<Idle>(TestWorld.State(body, "Weapon"));
            // The body stops short of the wall, so the grapple ended on the timer and not on
            // arrival.
            Assert.True(body.transform.position.z < 50f);
        }

        [Fact]
        public void LungeLatchesOnlyOnANonChampionBodyAndSpendsNothingOnAMiss()
        {
            CharacterBody body = Ghoul();
            // With nothing in reach the press misses, and the weapon machine stays Idle.
            Press(body.inputBank, true);
            Assert.IsType<Idle>(TestWorld.State(body, "Weapon"));

            CharacterBody monster = TestWorld.SpawnMonster(new Vector3(0, 0, 15));
            // A champion is not latched, and the stock remains at one.
            monster.isChampion = true;
            Press(body.inputBank, false);
            Press(body.inputBank, true);
            Assert.IsType<Idle>(TestWorld.State(body, "Weapon"));
            Assert.Equal(1, body.skillLocator.secondary.stock);

            // The same body as a non-champion is latched: it becomes latchTarget and the stock
            // drops to zero.
            monster.isChampion = false;
            Press(body.inputBank, false);
            Press(body.inputBank, true);
            Assert.Same(monster.gameObject, Assert.IsType<BaseGrappleState>(TestWorld.State(body, "Weapon")).latchTarget);
            Assert.Equal(0, body.skillLocator.secondary.stock);
        }

        [Fact]
        public void HollowAgilityPullsToEnemiesThenHitsHealsPerBodyAndBounces()
        {
            CharacterBody body = Ghoul(1);
            // Two monsters stand 1.4 units apart at z = 15, so one landing hits both.
            CharacterBody left = TestWorld.SpawnMonster(new Vector3(-0.7f, 0, 15), 1000f), right = TestWorld.SpawnMonster(new Vector3(0.7f, 0, 15), 1000f);
            float health = body.healthComponent.health;

            Press(body.inputBank, true);
            // Hollow Agility runs on the Body machine, not on Weapon.
            Assert.IsType<AltGrapple>(TestWorld.State(body, "Body"));
            Host.StepSeconds(0.5f);
            body.inputBank.skill2.PushState(false);

            // After the release the Body machine must pass through the fall and the bounce and end
            // in the main state within 30 frames.
            Assert.Equal(new[] { typeof(AltGrapple), typeof(AltGrappleFallState), typeof(AltGrappleBounce), typeof(GhoulMainState) }, Watch(body, "Body", 30));
            // Each body hit takes 2 times the damage.
            Assert.Equal(1000f - 2f * body.damage, left.healthComponent.health, 3);
            Assert.Equal(1000f - 2f * body.damage, right.healthComponent.health, 3);
            // The heal totals 20% of full health for the two bodies hit.
            Assert.Equal(health + 0.2f * body.healthComponent.fullHealth, body.healthComponent.health, 3);

            health = body.healthComponent.health;
            body.transform.position = new Vector3(0, 0, 14);
            // Running the fall state through OnRemotePeer for 0.06 s leaves the left monster's
            // health and the ghoul's health unchanged, so this path applies neither damage nor
            // heal.
            TestWorld.OnRemotePeer(body, "Body", new AltGrappleFallState(), 0.06f);
            Assert.IsType<AltGrappleFallState>(TestWorld.State(body, "Body"));
            Assert.Equal(1000f - 2f * body.damage, left.healthComponent.health, 3);
            Assert.Equal(health, body.healthComponent.health);
        }

        [Fact]
        public void HollowAgilityBouncesAtOnceOutOfRangeAndLandsInMainOnAMiss()
        {
            CharacterBody body = Ghoul(1);
            // A monster at z = 70 is beyond reach, so the press goes straight to the bounce.
            TestWorld.SpawnMonster(new Vector3(0, 0, 70));
            Press(body.inputBank, true);
            Assert.IsType<AltGrappleBounce>(TestWorld.State(body, "Body"));
            TestWorld.OnRemotePeer(body, "Body", new AltGrappleBounce(), 0.02f);
            // A bounce run through OnRemotePeer must still give a real number for the motor's
            // velocity.
            Assert.False(float.IsNaN(body.GetComponent<CharacterMotor>().velocity.z));

            // The world is reset within the test so the miss case starts fresh.
            Host.ResetWorld();
            body = Ghoul(1);
            CharacterBody monster = TestWorld.SpawnMonster(new Vector3(0, 0, 50), 1000f);
            float health = body.healthComponent.health;
            Press(body.inputBank, true);
            Host.StepSeconds(0.5f);
            body.inputBank.skill2.PushState(false);

            // The monster at z = 50 is pulled towards but not hit: the fall lands in the main
            // state with no bounce, no damage and no heal.
            Assert.Equal(new[] { typeof(AltGrapple), typeof(AltGrappleFallState), typeof(GhoulMainState) }, Watch(body, "Body", 5));
            Assert.Equal(1000f, monster.healthComponent.health);
            Assert.Equal(health, body.healthComponent.health);
        }

        [Fact]
        public void SyncHealHealsOnlyAPlayersBodyByThePercentage()
        {
            CharacterBody ghoul = Ghoul();
            CharacterBody monster = TestWorld.SpawnMonster(new Vector3(0, 0, 30), 1000f);
            monster.healthComponent.TakeDamage(new DamageInfo { damage = 500f });
            float health = ghoul.healthComponent.health;
            // SyncHeal is a nested type inside Helpers, so it is found by reflection from the
            // plug-in's assembly.
            Type syncHeal = typeof(GhoulPlugin).Assembly.GetType("GhoulMod.Modules.Helpers+SyncHeal");

            // Three targets: the ghoul, a monster, and an id that matches no object.
            foreach (NetworkInstanceId id in new[] { ghoul.GetComponent<NetworkIdentity>().netId, monster.GetComponent<NetworkIdentity>().netId, new NetworkInstanceId(uint.MaxValue) })
            {
                ((INetMessage)Activator.CreateInstance(syncHeal, id, 10)).Send(NetworkDestination.Server);
            }

            // The argument 10 is a percentage, so the ghoul heals 10% of full health.
            Assert.Equal(health + 0.1f * ghoul.healthComponent.fullHealth, ghoul.healthComponent.health, 3);
            // The monster is not healed, though it was hurt to 500.
            Assert.Equal(500f, monster.healthComponent.health);
        }
    }
}
