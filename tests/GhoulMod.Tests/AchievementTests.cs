/*
 * These tests check the Ghoul mod's six achievements through a simulated game host. Play creates a
 * fresh local user, sets the special variant in that user's loadout before the run and stage
 * start, and spawns that user's ghoul. SpawnGhoul, Has and SkinWorn all act on whatever the user
 * field holds, so Play must run first, and a test can swap the field to act for a second player.
 * Progress is driven by stepping the host, pressing skill buttons through the input bank, and
 * dealing damage with Hit. Results are read back from the user's profile.
 */
using System.Linq;
using EntityStates.Missions.BrotherEncounter;
using GhoulMod.Survivors.Ghoul;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using Stubs;
using UnityEngine;
using Xunit;

namespace GhoulMod.Tests
{
    // Each test plays a fresh user, so its achievements are all still to earn.
    [Collection("Ghoul")]
    public class AchievementTests
    {
        /// <summary>
        /// Set by Play and read by every helper. The Unravel test points it at a second user and
        /// later restores it.
        /// </summary>
        private LocalUser user;

        public AchievementTests(GhoulFixture fixture)
        {
            Host.ResetWorld();
        }

        /// <summary>
        /// The loadout is set before StartRun so the spawned ghoul already carries the chosen
        /// special. Variant 1 is GhoulFrenzy, as the frenzy test asserts.
        /// </summary>
        private CharacterBody Play(DifficultyIndex difficulty = DifficultyIndex.Normal, uint special = 0)
        {
            user = Host.AddLocalUser();
            user.userProfile.loadout.bodyLoadoutManager.SetSkillVariant(BodyCatalog.FindBodyIndex("WelrerenGhoulBody"), TestWorld.Special, special);
            Host.StartRun(difficulty);
            Host.StartStage("golemplains");
            return SpawnGhoul();
        }

        private CharacterBody SpawnGhoul()
        {
            CharacterBody ghoul = Host.SpawnPlayer(user, "WelrerenGhoulBody", Vector3.zero).GetBody();
            Host.Step();
            return ghoul;
        }

        /// <summary>
        /// For example, "mastery" becomes "WELREREN_GHOUL_masteryAchievement".
        /// </summary>
        private bool Has(string achievement) => user.userProfile.HasAchievement("WELREREN_GHOUL_" + achievement + "Achievement");

        // The skin a newly spawned ghoul wears when the user picks skin index.
        private int SkinWorn(uint index)
        {
            // A fresh ghoul is spawned and the skin it actually wears is returned. A skin that is
            // still locked therefore reads back as 0: asking for 1 gives 0 before mastery and 1
            // after it.
            user.userProfile.loadout.bodyLoadoutManager.SetSkinIndex(BodyCatalog.FindBodyIndex("WelrerenGhoulBody"), index);
            return SpawnGhoul().GetComponentInChildren<ModelSkinController>(true).currentSkinIndex;
        }

        /// <summary>
        /// The default of 1e6 damage kills outright. The source lets a kill be tagged as coming
        /// from the special.
        /// </summary>
        private static void Hit(CharacterBody victim, CharacterBody attacker, float damage = 1e6f, DamageSource source = DamageSource.NoneSpecified) =>
            victim.healthComponent.TakeDamage(new DamageInfo { attacker = attacker.gameObject, damage = damage, damageType = new DamageTypeCombo(DamageType.Generic, DamageTypeExtended.Generic, source) });

        // Feeding Frenzy on a weak monster just ahead, till the dash attack is over.
        private static void FrenzyKill(CharacterBody ghoul)
        {
            TestWorld.SpawnMonster(ghoul.transform.position + Vector3.forward * 2f, 10f);
            // The aim is set before the button goes down. The press lasts one step, then one
            // second of stepping lets the dash play out.
            ghoul.inputBank.aimDirection = Vector3.forward;
            ghoul.inputBank.skill4.PushState(true);
            Host.Step();
            ghoul.inputBank.skill4.PushState(false);
            Host.StepSeconds(1f);
        }

        [Fact]
        public void AchievementsAreFoundWithTheirTexts()
        {
            AchievementDef[] defs = AchievementManager.allAchievementDefs.Where(d => d.identifier.StartsWith("WELREREN_GHOUL")).ToArray();

            // There must be exactly six Ghoul achievements, and every one must point to an
            // unlockable that exists.
            Assert.Equal(6, defs.Length);
            Assert.All(defs, d => Assert.NotNull(UnlockableCatalog.GetUnlockableDef(d.unlockableRewardIdentifier)));
            AchievementDef mastery = AchievementManager.GetAchievementDef("WELREREN_GHOUL_masteryAchievement");
            Assert.Equal("Ghoul: Mastery", Language.GetString(mastery.nameToken));
            Assert.Equal("As Ghoul, beat the game or obliterate on Monsoon (or Higher).", Language.GetString(mastery.descriptionToken));
            // A description that resolves to its own token counts as missing text.
            Assert.All(defs, d => Assert.NotEqual(d.descriptionToken, Language.GetString(d.descriptionToken)));
        }

        [Fact]
        public void MasteryNeedsAWinAtCoefficientThreeAndGrandMasteryAtThreeAndAHalf()
        {
            Play();
            Assert.Equal(0, SkinWorn(1));
            // A win on Normal and a loss on Eclipse1 both earn nothing.
            Host.EndRun(true);
            Host.StartRun(DifficultyIndex.Eclipse1);
            Host.EndRun(false);
            Assert.False(Has("mastery") || Has("grandMastery"));

            // A win on Hard gives mastery only. Skin 1 becomes wearable, while a request for skin
            // 2 still falls back to 0.
            Host.StartRun(DifficultyIndex.Hard);
            Host.EndRun(true);
            Assert.True(Has("mastery"));
            Assert.False(Has("grandMastery"));
            Assert.Equal(1, SkinWorn(1));
            Assert.Equal(0, SkinWorn(2));

            // A win on Eclipse1 adds grand mastery and with it skin 2.
            Host.StartRun(DifficultyIndex.Eclipse1);
            Host.EndRun(true);
            Assert.True(Has("grandMastery"));
            Assert.Equal(2, SkinWorn(2));
        }

        [Fact]
        public void UnravelNeedsTheGhoulToKillAnotherGhoul()
        {
            CharacterBody ghoul = Play();
            LocalUser me = user;
            // The first user is kept in me, so that SpawnGhoul now spawns the other player's
            // ghoul.
            user = Host.AddLocalUser("Other");
            CharacterBody other = SpawnGhoul();
            CharacterBody monster = TestWorld.SpawnMonster(new Vector3(0, 0, 5));

            // Neither kill counts here, because the other ghoul dies to a monster and the monster
            // dies to the ghoul.
            Hit(other, monster);
            Hit(monster, ghoul);
            Assert.False(me.userProfile.HasAchievement("WELREREN_GHOUL_unravelAchievement"));

            other = SpawnGhoul();
            Hit(other, ghoul);
            // The field is switched back before calling Has, because Has reads the current user.
            user = me;
            Assert.True(Has("unravel"));
            Assert.Equal(3, SkinWorn(3));
        }

        [Fact]
        public void MassiveBlockNeedsAHitWhileBlockingWithAThousandStored()
        {
            CharacterBody ghoul = Play();
            // Raising health keeps the 5000-damage hit from killing the ghoul.
            ghoul.baseMaxHealth = 1e5f;
            ghoul.RecalculateStats();
            ghoul.healthComponent.health = 1e5f;
            CharacterBody monster = TestWorld.SpawnMonster(new Vector3(0, 0, 5));
            Host.StepSeconds(5f);

            // The utility button is held for two steps before the first hit lands.
            ghoul.inputBank.skill3.PushState(true);
            Host.Step(2);
            // A 5000 hit taken while blocking stores at least 1000 but does not award the
            // achievement. Only the next hit, taken while that store is held, earns it.
            Hit(ghoul, monster, 5000f);
            Assert.False(Has("massiveBlock"));
            Assert.True(ghoul.GetComponent<GhoulWeaponComponent>().blockedDamage >= 1000f);

            Hit(ghoul, monster, 1f);
            Assert.True(Has("massiveBlock"));
        }

        [Fact]
        public void FeedingFrenzyNeedsSixUnenragedSpecialKillsWithinElevenSeconds()
        {
            CharacterBody ghoul = Play(special: 1);
            Assert.Equal("GhoulFrenzy", ghoul.skillLocator.special.skillDef.skillName);
            GhoulWeaponComponent wep = ghoul.GetComponent<GhoulWeaponComponent>();
            CharacterBody monster = TestWorld.SpawnMonster(new Vector3(0, 0, -20), 1e6f);
            Host.StepSeconds(5f);

            // A 130-damage hit, followed by three seconds of stepping, leaves the ghoul enraged.
            Hit(ghoul, monster, 130f);
            Host.StepSeconds(3f);
            Assert.True(wep.isEnraged);
            // Six special kills made while enraged do not count. The loop that follows steps up to
            // 2000 times until the rage ends.
            for (int i = 0; i < 6; i++) Hit(TestWorld.SpawnMonster(Vector3.right), ghoul, source: DamageSource.Special);
            for (int i = 0; i < 2000 && wep.isEnraged; i++) Host.Step();
            Assert.False(Has("frenzyKill"));

            for (int i = 0; i < 5; i++) FrenzyKill(ghoul);
            // The plain kill has no special source, so it adds nothing to the five frenzy kills
            // before it.
            Hit(TestWorld.SpawnMonster(Vector3.right), ghoul);
            Assert.False(Has("frenzyKill"));
            // An eleven-second gap lets the earlier kills fall out of the window. Five kills are
            // then still one short, and the sixth earns the achievement.
            Host.StepSeconds(11f);
            for (int i = 0; i < 5; i++) FrenzyKill(ghoul);
            Assert.False(Has("frenzyKill"));
            FrenzyKill(ghoul);
            Assert.True(Has("frenzyKill"));
            // After the unlock, a new ghoul has GhoulHungryStab as its special, even though the
            // loadout still picks variant 1.
            Assert.Equal("GhoulHungryStab", SpawnGhoul().skillLocator.special.skillDef.skillName);
            Assert.Empty(Host.Errors);
        }

        // The same user: a slow first run, then a second run that lands on the moon at 120 s and meets the final boss 40 s later.
        [Fact]
        public void SpeedrunNeedsTheFinalBossWithinAMinuteOfEachMoonLanding()
        {
            Play();
            foreach ((float landing, float wait) in new[] { (30f, 75f), (120f, 40f) })
            {
                Run.instance.SetRunStopwatch(landing);
                Host.StartStage("moon2");
                Host.Step();
                Host.StepSeconds(wait);
                // Starting PreEncounter counts as meeting the final boss. Only the landing at 120
                // s, followed by a 40 s wait, is within a minute. The first landing, at 30 s with
                // a 75 s wait, is not.
                new GameObject("Encounter").AddComponent<EntityStateMachine>().SetState(new PreEncounter());
                Assert.Equal(landing == 120f, Has("speedrun"));
                // A new run and a new ghoul put the second landing in a separate run for the same
                // user.
                Host.StartRun();
                SpawnGhoul();
            }
            // Earning the achievement also grants its unlockable to the profile.
            Assert.True(user.userProfile.HasUnlockable(GhoulUnlockables.speedrunUnlockableDef));
        }
    }
}
