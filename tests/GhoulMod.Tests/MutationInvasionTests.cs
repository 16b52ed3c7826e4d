/*
 * Drives feral invasions and mutation items through the host world. Cycle moves the run stopwatch
 * in steps of 300 seconds and then runs one frame. The tests then count feral masters, check when
 * a kill at full rage drops the essence, and check that each mutation item swaps its skill, model
 * part and sound on gain and restores them on removal. The constructor resets the world and clears
 * the posted sound events, so no test sees another test's ferals or sounds.
 */
using System.Linq;
using GhoulMod.Survivors.Ghoul;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using RoR2.Skills;
using Stubs;
using UnityEngine;
using Xunit;

namespace GhoulMod.Tests
{
    /// <summary>
    /// The class shares the fixture's loaded plug-in, and the assembly turns off parallel runs, so
    /// the world reset in the constructor never overlaps another test.
    /// </summary>
    [Collection("Ghoul")]
    public class MutationInvasionTests
    {
        public MutationInvasionTests(GhoulFixture fixture)
        {
            Host.ResetWorld();
            AkSoundEngine.Stubs_Posted.Clear();
        }

        // A player's ghoul with Hellish Mutation, past its spawn state, so its rage threshold is set.
        private static CharacterBody Ghoul() => TestWorld.ReadyGhoul((TestWorld.Misc, 1));

        /// <summary>
        /// A master counts as feral when its body exists and carries the feral affix buff; the
        /// first GetBody check skips masters whose body has been destroyed.
        /// </summary>
        private static CharacterMaster[] Ferals() => CharacterMaster.readOnlyInstancesList.Where(m => m.GetBody() && m.GetBody().HasBuff(GhoulBuffs.feralAffix)).ToArray();

        private static void Cycle(int n)
        {
            // Cycle(n) sets the stopwatch to n times 300 seconds. For example, Cycle(1) gives 300
            // s and Cycle(3) gives 900 s. The Step that follows lets the world react to the new
            // value.
            Run.instance.SetRunStopwatch(n * 300f);
            Host.Step();
        }

        /// <summary>
        /// 1e9 damage is far beyond any health in these tests, so one call kills. The attacker is
        /// set so that the death counts as the killer's.
        /// </summary>
        private static void Kill(CharacterBody victim, CharacterBody killer) =>
            victim.healthComponent.TakeDamage(new DamageInfo { attacker = killer.gameObject, damage = 1e9f });

        private static GenericPickupController Pickup(ItemDef item) =>
            GenericPickupController.CreatePickup(new GenericPickupController.CreatePickupInfo { pickupIndex = PickupCatalog.FindPickupIndex(item.itemIndex) });

        /// <summary>
        /// Mutation models are child transforms found by name through the model's ChildLocator; the
        /// tests read their activeSelf.
        /// </summary>
        private static Transform Part(CharacterBody body, string name) => body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(name);

        [Fact]
        public void NewCycleBringsOneFeralCopyNearTheTeleporter()
        {
            CharacterBody ghoul = Ghoul();
            TeleporterInteraction tp = Host.PlaceTeleporter(new Vector3(200f, 0f, 0f));
            // A second player whose body is destroyed straight away; after Cycle(1) there must
            // still be exactly one feral.
            CharacterMaster dead = Host.SpawnPlayer(Host.AddLocalUser("Dead"), "WelrerenGhoulBody", new Vector3(0f, 0f, -20f));
            Object.Destroy(dead.GetBody().gameObject);
            // The ghoul's master holds exactly one invasion manager, and the weapon component
            // refers to that same instance.
            Assert.Same(Assert.Single(ghoul.master.GetComponents<GhoulInvasionManager>()), ghoul.GetComponent<GhoulWeaponComponent>()._invasion);
            Assert.Empty(Ferals());

            Cycle(1);

            CharacterMaster feral = Assert.Single(Ferals());
            CharacterBody body = feral.GetBody();
            Assert.Equal(TeamIndex.Monster, feral.teamIndex);
            Assert.Equal(GhoulSurvivor.doppelgangerBodyPrefab.name, body.name.Replace("(Clone)", ""));
            float distance = Vector3.Distance(body.transform.position, tp.transform.position);
            // The teleporter sits at x = 200 and the ghoul near the origin, so this range shows
            // that the feral spawns by the teleporter: 25 to 60 units from it.
            Assert.InRange(distance, 25f, 60f);
            // The feral's damage must be 0.9 times its base and its maximum health 2.2 times its
            // base, checked to three decimals.
            Assert.Equal(0.9f * body.baseDamage, body.damage, 3);
            Assert.Equal(2.2f * body.baseMaxHealth, body.maxHealth, 3);
            // The feral carries exactly one mutation item, with a count of one.
            Assert.Single(ItemCatalog.allItemDefs.Where(d => d._itemTierDef == GhoulItems.mutationTier && feral.inventory.GetItemCount(d) == 1));
            CombatSquad squad = Object.FindObjectOfType<CombatSquad>();
            Assert.Equal(new[] { feral }, squad.readOnlyMembersList);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void FeralKilledAtFullRageDropsTheEssence()
        {
            CharacterBody ghoul = Ghoul();
            Cycle(1);
            GhoulWeaponComponent wep = ghoul.GetComponent<GhoulWeaponComponent>();
            // Rage is set exactly to the threshold, which counts as full rage for the essence
            // drop.
            wep.rageValue = wep.rageThreshold;

            Kill(Ferals()[0].GetBody(), ghoul);

            // The kill that drops the essence spends all rage, down to zero.
            Assert.Equal(0f, wep.rageValue);
            PickupPickerController picker = Object.FindObjectOfType<PickupPickerController>();
            Assert.Equal("WelrerenGhoulEssence", picker.name.Replace("(Clone)", ""));
            ItemDef[] table = { GhoulItems.defaultEnragedItemDef, GhoulItems.slamItemDef, GhoulItems.thirdEyeItemDef, GhoulItems.overlordItemDef };
            ItemDef Item(PickupIndex p) => ItemCatalog.GetItemDef(PickupCatalog.GetPickupDef(p).itemIndex);
            ItemDef[] offered = picker.options.Select(o => Item(o.pickupIndex)).ToArray();
            // The picker offers two different items, and both come from the four-item table above.
            Assert.Equal(2, offered.Distinct().Count());
            Assert.All(offered, d => Assert.Contains(d, table));
            // The choice at index 1 is granted to the ghoul, so offered[1] is the item it must now
            // hold.
            picker.SubmitChoice(1).AttemptGrant(ghoul);
            Assert.Equal(1, ghoul.inventory.GetItemCount(offered[1]));
            Assert.Empty(Host.Errors);

            // Asking for four unique drops with a fixed seed must return the whole table, each
            // item once. Sorting both sides by name makes the check independent of the draw order.
            PickupIndex[] all = ScriptableObject.CreateInstance<GhoulItemDropTable>().GenerateUniqueDrops(4, new Xoroshiro128Plus(1UL));
            Assert.Equal(table.OrderBy(d => d.name), all.Select(Item).OrderBy(d => d.name));
        }

        [Fact]
        public void WyrmFragmentPickedByTheGhoulSwapsSkillsAndModelUntilRemoved()
        {
            CharacterBody ghoul = Ghoul();
            GenericSkill primary = ghoul.skillLocator.primary, utility = ghoul.skillLocator.utility;
            SkillDef basePrimary = primary.skillDef, baseUtility = utility.skillDef;

            Pickup(GhoulItems.defaultEnragedItemDef).AttemptGrant(ghoul);
            // Five frames pass before the checks so that the new item's effects are applied.
            Host.Step(5);

            Assert.Equal(1, ghoul.inventory.GetItemCount(GhoulItems.defaultEnragedItemDef));
            Assert.Same(GhoulSurvivor.tendrilSlapDef, primary.skillDef);
            Assert.Same(GhoulSurvivor.spinSkillDef, utility.skillDef);
            // The mutation hides the upward tentacle and shows the default mutation model in its
            // place.
            Assert.False(Part(ghoul, "TentacleUpModel").gameObject.activeSelf);
            Assert.True(Part(ghoul, "DefaultMutationModel").gameObject.activeSelf);
            // The pick-up sound must be posted exactly once, not once per frame.
            Assert.Single(AkSoundEngine.Stubs_Posted, p => p.eventName == "Play_Ghoul_Mutation_Default_Picked_Up");

            // The checks below run with no Step in between, so removing the item must restore the
            // skills and models at once.
            ghoul.inventory.RemoveItem(GhoulItems.defaultEnragedItemDef);

            Assert.Same(basePrimary, primary.skillDef);
            Assert.Same(baseUtility, utility.skillDef);
            Assert.True(Part(ghoul, "TentacleUpModel").gameObject.activeSelf);
            Assert.False(Part(ghoul, "DefaultMutationModel").gameObject.activeSelf);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void EachOtherMutationSwapsItsSkillAndModelAndUndoesIt()
        {
            CharacterBody ghoul = Ghoul();
            // Each case gives the item, the skill slot it replaces, the expected skill, the child
            // it shows, the child it hides (or null) and the stem of its sound event name.
            var cases = new (ItemDef item, GenericSkill skill, SkillDef def, string shown, string hidden, string sound)[]
            {
                (GhoulItems.slamItemDef, ghoul.skillLocator.special, GhoulSurvivor.slamSkillDef, "ArmMutationModel", null, "Arm"),
                (GhoulItems.thirdEyeItemDef, ghoul.skillLocator.utility, GhoulSurvivor.bingeSkillDef, "EyeMutationModel", null, "Third_Eye"),
                (GhoulItems.overlordItemDef, ghoul.skillLocator.special, GhoulSurvivor.impSpikeSkillDef, "OneEyeKingMutationModel", "TentacleDownModel", "One_Eye_King"),
            };
            foreach (var c in cases)
            {
                // The previous skill is saved inside the loop, because the cases use different
                // slots and two of them share the special slot.
                SkillDef before = c.skill.skillDef;
                ghoul.inventory.GiveItem(c.item);
                Host.Step(3);
                Assert.Same(c.def, c.skill.skillDef);
                Assert.Single(AkSoundEngine.Stubs_Posted, p => p.eventName == "Play_Ghoul_Mutation_" + c.sound + "_Picked_Up");
                Assert.True(Part(ghoul, c.shown).gameObject.activeSelf);
                // When hidden is null the && stops before the lookup and yields false, so the
                // check passes without looking for a child.
                Assert.False(c.hidden != null && Part(ghoul, c.hidden).gameObject.activeSelf);

                ghoul.inventory.RemoveItem(c.item);
                Assert.Same(before, c.skill.skillDef);
                Assert.False(Part(ghoul, c.shown).gameObject.activeSelf);
                Assert.True(c.hidden == null || Part(ghoul, c.hidden).gameObject.activeSelf);
            }
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MutationIsGrantedOnlyToAGhoulAndOnlyOnce()
        {
            CharacterBody ghoul = Ghoul();
            CharacterBody lemurian = TestWorld.SpawnMonster(Vector3.one);
            GenericPickupController pickup = Pickup(GhoulItems.thirdEyeItemDef);

            // A lemurian is refused the mutation, while the plain JumpBoost below is still
            // granted. This shows that the refusal applies to mutation items and not to all
            // pickups for that body.
            pickup.AttemptGrant(lemurian);
            Assert.Equal(0, lemurian.inventory.GetItemCount(GhoulItems.thirdEyeItemDef));
            Pickup(RoR2Content.Items.JumpBoost).AttemptGrant(lemurian);
            Assert.Equal(1, lemurian.inventory.GetItemCount(RoR2Content.Items.JumpBoost));

            pickup.AttemptGrant(ghoul);
            // The same pickup is offered again and a second pickup is made; the ghoul must still
            // end with exactly one.
            Pickup(GhoulItems.thirdEyeItemDef).AttemptGrant(ghoul);
            Assert.Equal(1, ghoul.inventory.GetItemCount(GhoulItems.thirdEyeItemDef));
        }

        [Fact]
        public void InvasionComesOnceAStageAndAgainInALaterCycle()
        {
            CharacterBody ghoul = Ghoul();
            Cycle(1);
            // A second cycle on the same stage adds no feral.
            Cycle(2);
            Assert.Single(Ferals());

            Host.StartStage("blackbeach");
            // Starting a new stage and stepping adds no feral by itself; the earlier feral is
            // still counted.
            Host.Step();
            Assert.Single(Ferals());

            Cycle(3);
            // Skip(1) assumes that the earlier feral comes first in the master list, so the single
            // one left is the new one.
            CharacterMaster second = Assert.Single(Ferals().Skip(1));
            // This test places no teleporter, and the new feral must land 70 to 120 units from the
            // ghoul.
            Assert.InRange(Vector3.Distance(second.GetBody().transform.position, ghoul.transform.position), 70f, 120f);
        }

        [Fact]
        public void FullRageInvadesButARestrictedStageNever()
        {
            CharacterBody ghoul = Ghoul();
            GhoulWeaponComponent wep = ghoul.GetComponent<GhoulWeaponComponent>();
            // Full rage alone brings an invasion after one frame, with no new cycle.
            wep.rageValue = wep.rageThreshold;
            Host.Step();
            Assert.Single(Ferals());

            // On the moon stage, neither full rage nor a new cycle brings a feral.
            Host.StartStage("moon");
            wep.rageValue = wep.rageThreshold;
            Cycle(1);
            Assert.Single(Ferals());

            Host.StartStage("blackbeach");
            // Back on an ordinary stage with rage still full, one frame brings a second feral.
            Host.Step();
            Assert.Equal(2, Ferals().Length);
        }

        [Fact]
        public void NoEssenceWhenTheFeralCanReviveOrTheKillerIsNotAtFullRage()
        {
            CharacterBody ghoul = Ghoul();
            // Two direct invasions give two ferals, one for each kill case below.
            GhoulInvasionManager.PerformInvasion();
            GhoulInvasionManager.PerformInvasion();
            CharacterMaster[] ferals = Ferals();
            GhoulWeaponComponent wep = ghoul.GetComponent<GhoulWeaponComponent>();

            wep.rageValue = 0f;
            // First kill: the killer has no rage, so no essence.
            Kill(ferals[0].GetBody(), ghoul);
            // Second kill: the feral holds an ExtraLife, so it can revive, and even at full rage
            // no essence drops.
            ferals[1].inventory.GiveItem(RoR2Content.Items.ExtraLife);
            wep.rageValue = wep.rageThreshold;
            Kill(ferals[1].GetBody(), ghoul);

            Assert.Null(Object.FindObjectOfType<PickupPickerController>());
            // Neither kill spends rage, so it stays at or above the threshold.
            Assert.True(wep.rageValue >= wep.rageThreshold);
        }
    }
}
