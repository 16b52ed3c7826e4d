/*
 * Checks that loading the plug-in through the shared fixture registers the ghoul's content: the
 * ghoul and feral bodies tied to their masters, the model's hit-box groups, its skins, the
 * mutation items, the mastery unlock, the main entity state and the token file.
 */
using System;
using System.IO;
using System.Linq;
using GhoulMod.Survivors.Ghoul;
using GhoulMod.Survivors.Ghoul.SkillStates;
using RoR2;
using Stubs;
using UnityEngine;
using Xunit;

namespace GhoulMod.Tests
{
    [Collection("Ghoul")]
    public class LoadTests
    {
        /// <summary>
        /// The fixture is taken only so that xUnit builds it before this test runs; nothing from it
        /// is kept.
        /// </summary>
        public LoadTests(GhoulFixture fixture)
        {
        }

        [Fact]
        public void LoadRegistersTheSurvivorsContentAndTokens()
        {
            GameObject body = BodyCatalog.FindBodyPrefab("WelrerenGhoulBody");
            GameObject model = body.GetComponent<ModelLocator>().modelTransform.gameObject;

            Assert.Equal(body, MasterCatalog.FindMasterPrefab("WelrerenGhoulMonsterMaster").GetComponent<CharacterMaster>().bodyPrefab);
            Assert.Equal(BodyCatalog.FindBodyPrefab("WelrerenFeralGhoulBody"), MasterCatalog.FindMasterPrefab("WelrerenFeralGhoulMonsterMaster").GetComponent<CharacterMaster>().bodyPrefab);
            // Assert.Equal compares the two sequences element by element, so the groups must sit
            // on the model in exactly this order.
            Assert.Equal(new[] { "StabGroup", "SweepGroup", "BlockCounterGroup", "SpinGroup", "ClingGroup", "FrenzyGroup", "GrappleGroup" }, model.GetComponents<HitBoxGroup>().Select(g => g.groupName));
            // Each mesh replacement in each skin needs both a renderer and a mesh; the Unity bool
            // conversion also fails a destroyed object.
            Assert.All(model.GetComponent<ModelSkinController>().skins.SelectMany(s => s.meshReplacements), r => Assert.True(r.renderer && r.mesh));
            // Exactly six item definitions must use the mutation tier, so adding or removing a
            // mutation item changes this number.
            Assert.Equal(6, ItemCatalog.allItemDefs.Count(i => i._itemTierDef == GhoulItems.mutationTier));
            Assert.NotNull(UnlockableCatalog.GetUnlockableDef("WELREREN_GHOUL_masteryUnlockable"));
            Assert.Contains(typeof(GhoulMainState), EntityStateCatalog.allStateTypes);
            // The token file must sit beside the test assembly and contain the quoted name key.
            Assert.Contains("\"WELREREN_GHOUL_NAME\"", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Ghoul.txt")));
        }
    }
}
