/*
 * Tests the mod's settings file and option menu, its HUD bar and vignette, the crosshair, the
 * character-select and portrait icons, the lobby display and the final-boss music, all inside a
 * game world that advances frame by frame. Each test starts from Host.ResetWorld, builds its scene
 * with TestWorld, advances time with Host.Step or StepSeconds, and then reads component state.
 * ChooseSkin changes the loadout of the shared first local user, so tests that pick skins set skin
 * 0 again before they end. Config values switched off during a test are switched back to true
 * before the asserts, so later tests see the fixture's values.
 */
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using EntityStates.Missions.BrotherEncounter;
using GhoulMod.Survivors.Ghoul;
using GhoulMod.Survivors.Ghoul.Components;
using RiskOfOptions;
using RiskOfOptions.OptionConfigs;
using RiskOfOptions.Options;
using RoR2;
using RoR2.UI;
using Stubs;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Xunit;
using ModConfig = GhoulMod.Modules.Config;

namespace GhoulMod.Tests
{
    /// <summary>
    /// Tests in the "Ghoul" collection share one GhoulFixture and xUnit runs them one at a time,
    /// which they need because each one changes static game state, the shared user's loadout and
    /// the config file.
    /// </summary>
    [Collection("Ghoul")]
    public class SettingsHudTests
    {
        /// <summary>
        /// Kept only for ConfigDir, the folder that holds the mod's .cfg file.
        /// </summary>
        private readonly GhoulFixture fixture;

        public SettingsHudTests(GhoulFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new instance for each test, so every test starts from a reset world.
            Host.ResetWorld();
        }

        /// <summary>
        /// Looked up by body name on every access, so the index always matches the current catalog
        /// after a reset.
        /// </summary>
        private static BodyIndex Ghoul => BodyCatalog.FindBodyIndex("WelrerenGhoulBody");

        // The user has earned every skin, so the one chosen is worn.
        private static void ChooseSkin(uint skin)
        {
            foreach (SkinDef def in BodyCatalog.FindBodyPrefab("WelrerenGhoulBody").GetComponentInChildren<ModelSkinController>(true).skins) TestWorld.User.userProfile.GrantUnlockable(def.unlockableDef);
            // The index is a position in the skin controller's skins array, which is the order the
            // expected-texture arrays below follow.
            TestWorld.User.userProfile.loadout.bodyLoadoutManager.SetSkinIndex(Ghoul, skin);
        }

        [Fact]
        public void GeneralSettingsAreOnDiskWithMenuControlsAndCursedSkills()
        {
            // The file is named after GhoulPlugin.MODUID.
            string file = File.ReadAllText(Path.Combine(fixture.ConfigDir, GhoulPlugin.MODUID + ".cfg"));
            foreach (var (key, description, type, def) in new[]
            {
                ("Unravel on Mithrix Phase 2", "Enable to play Unravel's intrumental during Mithrix's second phase", "Boolean", "true"),
                ("Enraged FX", "Enable for Enraged mode have the heartbeat and vignette", "Boolean", "true"),
                ("Enable/Disable Cursed", "Enable to see unfinished content (restart required)", "Boolean", "false"),
                ("someConfigfloat", "someConfigfloat", "Single", "5"),
                ("someConfigfloat2", "if a custom range is not passed in, a float will default to a slider with range 0-20. risk of options only has sliders", "Single", "5"),
            })
            {
                // Matches BepInEx's exact layout of description, type, default and key with "\n"
                // line breaks, so a changed description or default value, or CRLF line endings,
                // fails this check.
                Assert.Contains($"## {description}\n# Setting type: {type}\n# Default value: {def}\n{key} = ", file);
            }
            Assert.Contains("[01-General]", file);

            ModSettingsManager.ModEntry mod = ModSettingsManager.Mods[GhoulPlugin.MODUID];
            // Only options in the "01-General" section, keyed by their config key; ToDictionary
            // throws if two options share a key.
            var options = mod.Options.Where(o => o.Entry.Definition.Section == "01-General").ToDictionary(o => o.Entry.Definition.Key);
            // Five matches the five entries checked on disk above, so any extra General option
            // fails here.
            Assert.Equal(5, options.Count);
            Assert.IsType<CheckBoxOption>(options["Unravel on Mithrix Phase 2"]);
            // Enraged FX can be switched mid-run, but the Cursed toggle below needs a restart.
            Assert.False(Assert.IsType<CheckBoxOption>(options["Enraged FX"]).Config.restartRequired);
            Assert.True(Assert.IsType<CheckBoxOption>(options["Enable/Disable Cursed"]).Config.restartRequired);
            var slider = (SliderConfig)Assert.IsType<SliderOption>(options["someConfigfloat"]).Config;
            var custom = (SliderConfig)Assert.IsType<SliderOption>(options["someConfigfloat2"]).Config;
            // someConfigfloat gets the default 0–20 slider and someConfigfloat2 gets a 0–50 range.
            Assert.Equal((0f, 20f, 0f, 50f), (slider.min, slider.max, custom.min, custom.max));
            Assert.NotNull(mod.Icon);
            Assert.Equal("I am the [City] Ghoul.", mod.Description);

            // Without the options menu an entry is bound but gets no control.
            PluginInfo menu = Chainloader.PluginInfos["com.rune580.riskofoptions"];
            // Removing Risk of Options from Chainloader.PluginInfos makes BindAndOptions behave as
            // though the menu were not installed.
            Chainloader.PluginInfos.Remove(menu.Metadata.GUID);
            try
            {
                ModConfig.BindAndOptions("99-Test", "No menu", 3f, "x");
            }
            finally
            {
                // Restored in finally so that later tests still find the menu, even if the bind
                // throws.
                Chainloader.PluginInfos[menu.Metadata.GUID] = menu;
            }
            // The value is still written to disk without the menu.
            Assert.Contains("No menu = 3", File.ReadAllText(Path.Combine(fixture.ConfigDir, GhoulPlugin.MODUID + ".cfg")));
            // No mod lists an option for the key, so no menu control was made.
            Assert.DoesNotContain(ModSettingsManager.Mods.Values.SelectMany(m => m.Options), o => o.Entry.Definition.Key == "No menu");

            // Cursed (on in the fixture) adds Hellish Mutation and Hollow Agility.
            SkillLocator skills = BodyCatalog.FindBodyPrefab("WelrerenGhoulBody").GetComponent<SkillLocator>();
            // Turns each variant's name token into display text, so the checks use the names a
            // player sees.
            string[] Names(GenericSkill s) => s.skillFamily.variants.Select(v => RoR2.Language.GetString(v.skillDef.skillNameToken)).ToArray();
            Assert.Contains("Hellish Mutation", Names(skills.FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily")));
            Assert.Contains("Hollow Agility", Names(skills.secondary));
        }

        [Fact]
        public void KeyShortcutCountsOnlyOnTheFrameTheMainKeyGoesDownWithModifiersHeld()
        {
            // K is the main key and LeftShift the modifier that must be held with it.
            var shortcut = new KeyboardShortcut(KeyCode.K, KeyCode.LeftShift);
            ConfigEntry<KeyboardShortcut> entry = ModConfig.MyConfig.Bind("99-Test", "Shortcut", shortcut, "");
            Input.Stubs_Press(KeyCode.K);
            // K alone does not count while the modifier is not held.
            Assert.False(ModConfig.GetKeyPressed(shortcut) || ModConfig.RobGetKeyPressed(entry));
            Input.Stubs_Release(KeyCode.K);
            // Releasing and stepping makes the next press of K a new down-edge.
            Host.Step();
            Input.Stubs_Press(KeyCode.LeftShift);
            Input.Stubs_Press(KeyCode.K);
            // Both checks report the shortcut on the frame K goes down with Shift held.
            Assert.True(ModConfig.GetKeyPressed(shortcut) && ModConfig.RobGetKeyPressed(entry));
            Host.Step();
            // One frame later K is still held but is no longer going down, so neither check counts
            // it.
            Assert.False(ModConfig.GetKeyPressed(shortcut) || ModConfig.RobGetKeyPressed(entry));
            // Both keys are released so later tests start with no input held.
            Input.Stubs_Release(KeyCode.K);
            Input.Stubs_Release(KeyCode.LeftShift);
        }

        [Fact]
        public void HudShowsRageBarAndVignetteForThePlayersGhoulOnly()
        {
            CharacterBody ghoul = TestWorld.ReadyGhoul();
            GhoulWeaponComponent wep = ghoul.GetComponent<GhoulWeaponComponent>();
            // The HUD is opened for the ghoul's own master, and one step lets it add its pieces
            // under MainUIArea.
            HUD hud = Host.OpenHud(ghoul.master);
            Host.Step();
            Transform area = hud.mainContainer.transform.Find("MainUIArea");
            GhoulRageBar bar = area.GetComponentInChildren<GhoulRageBar>();
            GhoulVignette vignette = area.GetComponentInChildren<GhoulVignette>();

            wep.rageValue = 100f;
            wep.blockedDamage = 12.6f;
            Host.Step();
            // Checks that the threshold is set and that rage has not drained much in one frame, so
            // the slider values below are meaningful.
            Assert.True(wep.rageThreshold > 0f && wep.rageValue > 90f);
            // The slider's maximum follows rageThreshold and its value follows rageValue.
            Assert.Equal((wep.rageThreshold, wep.rageValue), (bar.valueSlider.maxValue, bar.valueSlider.value));
            // 12.6 blocked damage shows as "13", so the text is rounded, not cut off.
            Assert.Equal("13", bar.textbox.text);
            // Before the ghoul is enraged the fill is a dark red of (130, 0, 0).
            Assert.Equal(new Color32(130, 0, 0, 255), (Color32)bar.fillImage.color);
            Assert.False(vignette.anim.GetBool("VignetteActive"));

            wep.blockedDamage = 0f;
            // Rage at its threshold; ten frames are enough to enter the enraged state.
            wep.rageValue = wep.rageThreshold;
            Host.Step(10);
            Assert.True(wep.isEnraged);
            // While enraged with no blocked damage the text is empty and the fill turns full red.
            Assert.Equal("", bar.textbox.text);
            Assert.Equal(Color.red, bar.fillImage.color);
            Assert.True(vignette.anim.GetBool("VignetteActive"));
            // The vignette's animation speed follows the weapon's drainSpeed.
            Assert.Equal(wep.drainSpeed, vignette.anim.GetFloat("VignetteSpeed"));
            // With Enraged FX off for one frame the vignette switches off even though the ghoul
            // stays enraged; the value is set back before the asserts.
            GhoulConfig.enragedVFX.Value = false;
            Host.Step();
            GhoulConfig.enragedVFX.Value = true;
            Assert.True(wep.isEnraged);
            Assert.False(vignette.anim.GetBool("VignetteActive"));

            HUD other = Host.OpenHud(TestWorld.SpawnMonster(new Vector3(0f, 0f, 30f)).master);
            Host.Step();
            // A monster's HUD gets no children under MainUIArea, so the bar and vignette appear
            // only for the ghoul.
            Assert.Equal(0, other.mainContainer.transform.Find("MainUIArea").childCount);
        }

        [Fact]
        public void CrosshairEasesRedOnEnemiesAndSpinsWhileGrappleIsReady()
        {
            CharacterBody ghoul = TestWorld.ReadyGhoul();
            // Aiming along +z puts the monster spawned at z = 10 in the line of aim.
            ghoul.inputBank.aimDirection = Vector3.forward;
            HUD hud = Host.OpenHud(ghoul.master);
            Host.Step(2);
            GhoulCrosshairController crosshair = hud.GetComponentInChildren<GhoulCrosshairController>();
            RawImage ring = crosshair.ringImage, dot = crosshair.dot.GetComponent<RawImage>();
            Assert.Same(GhoulAssets.defaultCrosshair, ring.texture);

            CharacterBody lemurian = TestWorld.SpawnMonster(new Vector3(0f, 0f, 10f));
            Host.Step(3);
            // After three frames the green channel is between its two ends, so the colour eases
            // toward red over several frames.
            Assert.InRange(ring.color.g, 0.05f, 0.95f);
            Host.Step(30);
            // Thirty frames later the ring and dot are fully red.
            Assert.Equal((Color)Color.red, ring.color);
            Assert.Equal((Color)Color.red, dot.color);
            // While the secondary has stock the ring shows the grapple texture and is rotated away
            // from identity.
            Assert.Same(GhoulAssets.grappleCrosshair, ring.texture);
            Assert.NotEqual(Quaternion.identity, crosshair.ring.localRotation);

            // With no secondary stock the ring goes back to the default texture and stops
            // rotating.
            ghoul.skillLocator.secondary.stock = 0;
            Host.Step(10);
            Assert.Same(GhoulAssets.defaultCrosshair, ring.texture);
            Assert.Equal(Quaternion.identity, crosshair.ring.rotation);

            // Once the target is gone, forty frames take the colours nearly back to white, green
            // above 0.98 on the ring and blue above 0.98 on the dot.
            Object.Destroy(lemurian.gameObject);
            Host.Step(40);
            Assert.True(ring.color.g > 0.98f && dot.color.b > 0.98f);
        }

        [Fact]
        public void CharacterSelectIconFollowsTheChosenSkinUntilTheScreenCloses()
        {
            CharacterSelectController early = Host.OpenCharacterSelect(TestWorld.User);
            // A screen whose event system has no local user must step and close without logging
            // errors.
            early.GetComponent<MPEventSystem>().localUser = null;
            Host.Step();
            Object.Destroy(early.gameObject);
            Assert.Empty(Host.Errors);

            CharacterSelectController screen = Host.OpenCharacterSelect(TestWorld.User);
            // Single throws unless exactly one icon on the screen belongs to the ghoul body.
            SurvivorIconController ghoulIcon = screen.GetComponentsInChildren<SurvivorIconController>().Single(i => i.survivorBodyIndex == Ghoul);
            // Builds a bare icon outside the screen, with only a survivor and a RawImage.
            SurvivorIconController Icon(SurvivorDef survivor)
            {
                SurvivorIconController icon = new GameObject("Icon").AddComponent<SurvivorIconController>();
                icon.survivorDef = survivor;
                icon.survivorIcon = icon.gameObject.AddComponent<RawImage>();
                return icon;
            }
            SurvivorDef lemurian = ScriptableObject.CreateInstance<SurvivorDef>();
            lemurian.bodyPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/LemurianBody");
            // An icon for the Lemurian checks that other survivors' icons are left unchanged.
            SurvivorIconController other = Icon(lemurian);
            // The screen carries exactly one GhoulCharacterMenuListener.
            Assert.Single(screen.GetComponents<MonoBehaviour>(), c => c.GetType().Name == "GhoulCharacterMenuListener");

            // Skins 0 to 4 show the base icon, then the Tokyo icon for skins 1 to 3, then the
            // Carnage icon.
            Texture[] expected = { GhoulAssets.baseIcon, GhoulAssets.tokyoIcon, GhoulAssets.tokyoIcon, GhoulAssets.tokyoIcon, GhoulAssets.carnageIcon };
            for (uint skin = 0; skin < expected.Length; skin++)
            {
                ChooseSkin(skin);
                Host.Step();
                Assert.Same(expected[skin], ghoulIcon.survivorIcon.texture);
            }
            // The Lemurian icon never got a texture.
            Assert.Null(other.survivorIcon.texture);

            // Once the screen is destroyed, a new ghoul icon stays untextured even after a skin
            // change, so icon updates stop with the screen.
            Object.Destroy(screen.gameObject);
            SurvivorIconController after = Icon(ghoulIcon.survivorDef);
            Host.Step();
            ChooseSkin(0);
            Assert.Null(after.survivorIcon.texture);
        }

        [Fact]
        public void PortraitFollowsTheSkinOnce()
        {
            Texture own = BodyCatalog.FindBodyPrefab("WelrerenGhoulBody").GetComponent<CharacterBody>().portraitIcon;
            // Skin 0 keeps the body prefab's own portrait; the other skins map as on the
            // character-select screen.
            Texture[] expected = { own, GhoulAssets.tokyoIcon, GhoulAssets.tokyoIcon, GhoulAssets.tokyoIcon, GhoulAssets.carnageIcon };
            CharacterBody ghoul = null;
            for (uint skin = 0; skin < expected.Length; skin++)
            {
                ChooseSkin(skin);
                // A new ghoul is spawned for each skin, so the portrait reflects the skin chosen
                // when that ghoul spawns.
                ghoul = TestWorld.SpawnGhoul();
                Host.Step();
                Assert.Same(expected[skin], ghoul.portraitIcon);
            }
            ChooseSkin(0);
            // The last ghoul spawned with skin 4; applying skin 1 to its model afterwards does not
            // change its Carnage portrait, so the portrait is set only once.
            ghoul.modelLocator.modelTransform.GetComponent<ModelSkinController>().ApplySkin(1);
            Host.Step();
            Assert.Same(GhoulAssets.carnageIcon, ghoul.portraitIcon);
        }

        [Fact]
        public void LobbyDisplayPlaysEntrySoundsAndWhatItsAnimationEventsName()
        {
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab("WelrerenGhoulBody"));
            // Each skin pairs with the roar event it should post: skin 0 the plain roar, skin 1
            // the Kaneki roar.
            foreach (var (skin, roar) in new[] { (0u, "Play_Ghoul_Roar"), (1u, "Play_Ghoul_Kaneki_Roar") })
            {
                ChooseSkin(skin);
                GameObject display = Host.ShowSurvivorDisplay(TestWorld.User, survivor);
                Host.Step();
                DisplayPrefabEffects effects = display.GetComponent<DisplayPrefabEffects>();
                // These four methods are called directly as their animation events would call
                // them.
                effects.RoarSFX();
                effects.SquealchSFX();
                effects.GrowSFX();
                effects.ShrinkSFX();
                // Only events posted on this display are checked: the entry sound and tendril loop
                // come from showing it, then the four calls in order, with RoarSFX posting the
                // skin's roar and SquealchSFX posting the attack impact.
                Assert.Equal(new[] { "Play_Ghoul_Lobby_Enter", "Play_Ghoul_Tendril_Movement_Loop", roar, "Play_Ghoul_Attack_Impact", "Play_Ghoul_Tendril_Grow", "Play_Ghoul_Tendril_Shrink" },
                    AkSoundEngine.Stubs_Posted.Where(p => p.gameObject == display).Select(p => p.eventName));
                Assert.NotNull(display.transform.Find("Lobby_RoarShake(Clone)"));
                Assert.NotNull(display.transform.Find("GhoulLobby_Extras/BloodDripEffect(Clone)"));
            }
            // Puts the shared user back on the default skin.
            ChooseSkin(0);
        }

        [Fact]
        public void UnravelPlaysAtTheFinalBossSecondPhaseOnlyWhenEnabled()
        {
            CharacterBody ghoul = TestWorld.SpawnGhoul();
            EntityStateMachine encounter = new GameObject("BrotherEncounter").AddComponent<EntityStateMachine>();
            // With the option off, entering Phase2 adds no music component; the option is set back
            // to true before the check.
            GhoulConfig.unravelOnFinalBoss.Value = false;
            encounter.SetState(new Phase2());
            GhoulConfig.unravelOnFinalBoss.Value = true;
            Assert.Null(ghoul.GetComponent<GhoulMusicComponent>());

            encounter.SetState(new Phase2());
            MusicTrackOverride silence = ghoul.GetComponent<MusicTrackOverride>();
            Assert.NotNull(ghoul.GetComponent<GhoulMusicComponent>());
            // Game music is silenced by a MusicTrackOverride on the ghoul that plays the muNone
            // track at priority 90000.
            Assert.Equal((Addressables.LoadAssetAsync<MusicTrackDef>("RoR2/Base/Common/MusicTrackDefs/muNone.asset").WaitForCompletion(), 90000), (silence.track, silence.priority));
            // The id of the last Unravel song posted on the ghoul, used below to check that the
            // same playback is stopped.
            uint song = AkSoundEngine.Stubs_Posted.Last(p => p.gameObject == ghoul.gameObject && p.eventName == "Play_Ghoul_Unravel_Song").id;
            // The component is still there after 230 s and gone after 231.1 s, so the song ends
            // between those two times.
            Host.StepSeconds(230f);
            Assert.NotNull(ghoul.GetComponent<GhoulMusicComponent>());
            Host.StepSeconds(1.1f);
            Assert.Null(ghoul.GetComponent<GhoulMusicComponent>());
            // The override is destroyed with the component, and the song's playback is stopped.
            Assert.False(silence);
            Assert.Contains(song, AkSoundEngine.Stubs_Stopped);
        }
    }
}
