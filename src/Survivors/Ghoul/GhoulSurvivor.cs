/*
 * Defines a playable survivor and gets it ready for the game: its body stats, renderers, entity
 * state machines, skill families, skins, AI master, a hostile clone and a set of global hooks.
 * InitializeCharacter sets these up in a fixed order, because later steps read what earlier ones
 * produced: config values decide which variants are offered, named state machines must exist
 * before skills refer to them, and the clone is copied only once the body is complete. After
 * setup, the hooks tie the body to a GhoulWeaponComponent. Damage taken adds rage, damage dealt
 * calls AddEnraged, buffs change stats, and the local player's HUD gets a rage gauge. Pickups of
 * the mutation tier are limited to this survivor, and to one of each item.
 */
using BepInEx.Configuration;
using R2API;
using RoR2;
using GhoulMod.Modules.Characters;
using GhoulMod.Survivors.Ghoul.Components;
using GhoulMod.Survivors.Ghoul.SkillStates;
using RoR2.Skills;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GhoulMod.Modules;
using UnityEngine.Networking;
using RoR2.UI;
using Random = UnityEngine.Random;
using GhoulMod.Survivors.Ghoul.Items;

namespace GhoulMod.Survivors.Ghoul
{
    /// <summary>
    /// Most setup is driven by SurvivorBase; this class supplies the names, assets and values, then
    /// adds its own steps after the base character setup.
    /// </summary>
    public class GhoulSurvivor : SurvivorBase<GhoulSurvivor>
    {
        /// <summary>
        /// Name of the asset bundle that every LoadAsset call in this class reads sprites, meshes
        /// and materials from.
        /// </summary>
        public override string assetBundleName => "ghoulassetbundle";

        public override string bodyName => "WelrerenGhoulBody";

        public override string masterName => "WelrerenGhoulMonsterMaster";

        public override string modelPrefabName => "mdlGhoul";
        public override string displayPrefabName => "GhoulDisplay";

        /// <summary>
        /// Shared prefix for every language token built here. GHOUL_PREFIX + "NAME" is the value
        /// that several hooks compare against baseNameToken to recognise this survivor's bodies.
        /// </summary>
        public const string GHOUL_PREFIX = "WELREREN_GHOUL_";

        public override string survivorTokenPrefix => GHOUL_PREFIX;

        /// <summary>
        /// Skill definitions held in static fields. Only some are added to a skill family below;
        /// the rest are created and kept here without being placed in any family by this class.
        /// </summary>
        public static SteppedSkillDef tendrilSlapDef;
        public static SkillDef spinSkillDef;
        public static SkillDef pointSlamSkillDef;
        public static SkillDef teleportDef;
        public static SkillDef slamSkillDef;
        public static SkillDef bingeSkillDef;
        public static SkillDef leapAttackSkillDef;
        public static SkillDef impSpikeSkillDef;

        /// <summary>
        /// Expression-bodied, so every read builds a new BodyInfo and calls LoadAsset again. This
        /// includes the reads of bodyInfo.bodyNameToken inside the damage and inventory hooks.
        /// </summary>
        public override BodyInfo bodyInfo => new BodyInfo
        {
            bodyName = bodyName,
            bodyNameToken = GHOUL_PREFIX + "NAME",
            subtitleNameToken = GHOUL_PREFIX + "SUBTITLE",

            characterPortrait = assetBundle.LoadAsset<Sprite>("Base_Icon").texture,
            bodyColor = Color.red,
            sortPosition = 15f,

            crosshair = assetBundle.LoadAsset<GameObject>("GhoulCrosshair"),

            maxHealth = 140f,
            healthRegen = 0f,
            armor = 10f,
            jumpCount = 1,

            cameraParamsVerticalOffset = 1.3f,
            cameraParamsDepth = -8.1f,
        };

        /// <summary>
        /// Four renderer slots, each naming a child object and its material; the last three share
        /// the tentacle material. The skins later list their meshes in this same body, tendrils up,
        /// tendrils down, misc order and override materials by index 0 to 3.
        /// </summary>
        public override CustomRendererInfo[] customRendererInfos => new CustomRendererInfo[]
        {
                new CustomRendererInfo
                {
                    childName = "Model",
                    material = Materials.LoadMaterial(assetBundle, "matGhoul"),
                },
                new CustomRendererInfo
                {
                    childName = "TentacleUpModel",
                    material = Materials.LoadMaterial(assetBundle, "matGhoulTentacles"),
                },
                new CustomRendererInfo
                {
                    childName = "TentacleDownModel",
                    material = Materials.LoadMaterial(assetBundle, "matGhoulTentacles"),
                },
                new CustomRendererInfo
                {
                    childName = "MiscModel",
                    material = Materials.LoadMaterial(assetBundle, "matGhoulTentacles"),
                }
        };

        /// <summary>
        /// Reads a field of GhoulUnlockables, which is why GhoulUnlockables.Init runs before the
        /// base character setup.
        /// </summary>
        public override UnlockableDef characterUnlockableDef => GhoulUnlockables.characterUnlockableDef;

        public override ItemDisplaysBase itemDisplays => new GhoulItemDisplays();

        public override AssetBundle assetBundle { get; protected set; }

        public override GameObject bodyPrefab { get; protected set; }

        public override CharacterBody prefabCharacterBody { get; protected set; }

        public override GameObject characterModelObject { get; protected set; }

        public override CharacterModel prefabCharacterModel { get; protected set; }

        public override GameObject displayPrefab { get; protected set; }

        /// <summary>
        /// Static so that other code can spawn the hostile clone without a survivor instance; both
        /// are set once by SetupDoppelganger.
        /// </summary>
        public static GameObject doppelgangerBodyPrefab { get; protected set; }

        public static GameObject doppelgangerMasterPrefab { get; protected set; }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The order matters. Unlockables come before base setup. Config comes before skills, since
        /// the cursed flag picks variants. Assets and buffs come before the hooks that read them.
        /// State machines come before skills, since skills name "Body" and "Weapon". The master
        /// comes before the doppelganger, which clones GhoulAI.master. Hooks are added last.
        /// </summary>
        public override void InitializeCharacter()
        {
            GhoulUnlockables.Init();

            // Everything after this line reads assetBundle, bodyPrefab, characterModelObject,
            // prefabCharacterModel or displayPrefab, so those must be set by this point.
            base.InitializeCharacter();

            GhoulConfig.Init();
            GhoulStates.Init();
            GhoulTokens.Init();

            GhoulItems.Init(assetBundle);
            GhoulAssets.Init(assetBundle);
            GhoulBuffs.Init(assetBundle);
            InitializeEntityStateMachines();
            InitializeSkills();
            InitializeSkins();
            InitializeCharacterMaster();

            AdditionalBodySetup();
            SetupDoppelganger();
            AddHooks();
        }

        /// <summary>
        /// Adds the pieces the base setup does not provide: hitbox groups, the weapon component
        /// that holds rage state, display effects, and the crosshair controller.
        /// </summary>
        private void AdditionalBodySetup()
        {
            AddHitboxes();

            // Every hook that reads rage or enraged state calls GetComponent<GhoulWeaponComponent>
            // on a body it has matched by name token, so this component has to be on the prefab
            // before any clone is made.
            bodyPrefab.AddComponent<GhoulWeaponComponent>();
            displayPrefab.AddComponent<DisplayPrefabEffects>();

            // Because bodyInfo is rebuilt on each read, this adds the controller to the crosshair
            // asset that LoadAsset returns from the bundle, not to a per-instance copy.
            bodyInfo.crosshair.AddComponent<GhoulCrosshairController>();
        }

        /// <summary>
        /// Each call groups one named hitbox child under a group name; attack states look the group
        /// up by that name, so renaming either side breaks the hit detection.
        /// </summary>
        public void AddHitboxes()
        {
            Prefabs.SetupHitBoxGroup(characterModelObject, "StabGroup", new string[] { "TentacleStabHitbox" });
            Prefabs.SetupHitBoxGroup(characterModelObject, "SweepGroup", new string[] { "TentacleSweepHitbox" });
            Prefabs.SetupHitBoxGroup(characterModelObject, "BlockCounterGroup", new string[] { "CounterHitbox" });
            Prefabs.SetupHitBoxGroup(characterModelObject, "SpinGroup", new string[] { "SpinHitbox" });
            Prefabs.SetupHitBoxGroup(characterModelObject, "ClingGroup", new string[] { "ClingHitbox" });
            Prefabs.SetupHitBoxGroup(characterModelObject, "FrenzyGroup", new string[] { "FrenzyHitbox" });
            Prefabs.SetupHitBoxGroup(characterModelObject, "GrappleGroup", new string[] { "GrappleHitbox" });
        }

        public override void InitializeEntityStateMachines()
        {
            // Existing machines are cleared first so the prefab ends up with exactly the three set
            // up below.
            Prefabs.ClearEntityStateMachines(bodyPrefab);

            // "Body" starts in GhoulSpawnState and returns to GhoulMainState. The movement-style
            // skills (alt grapple, frenzy dash, slam, spin, launch, imp spike) run here, so they
            // interrupt one another by priority.
            Prefabs.AddMainEntityStateMachine(bodyPrefab, "Body", typeof(GhoulMainState), typeof(GhoulSpawnState));
            // Weapon machines start with no initial or main state. The primary, hook, block,
            // Tantalize and Binge states run on "Weapon", so they can overlap a Body-machine
            // skill.
            Prefabs.AddEntityStateMachine(bodyPrefab, "Weapon", null, null, true, true);
            Prefabs.AddEntityStateMachine(bodyPrefab, "Weapon2", null, null, true, true);
        }

        public override void InitializeSkills()
        {
            // Generic skills are cleared so that the passive, misc and four slot families below
            // are the only ones, created in this order.
            Skills.ClearGenericSkills(bodyPrefab);

            AddPassiveSkill();
            AddMiscSkill();
            AddPrimarySkills();
            AddSecondarySkills();
            AddUtilitySkills();
            AddSpecialSkills();
        }

        /// <summary>
        /// The passive family holds one variant with no activation state, so it only carries a
        /// name, an icon and keyword text for the loadout screen.
        /// </summary>
        private void AddPassiveSkill()
        {
            GenericSkill passiveGenericSkill = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "PassiveSkill");
            SkillDef passiveSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulPassive",
                skillNameToken = GHOUL_PREFIX + "PASSIVE_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "PASSIVE_DESCRIPTION",

                keywordTokens = new string[] { GHOUL_PREFIX + "KEYWORD_GHOUL_N1" },

                skillIcon = assetBundle.LoadAsset<Sprite>("texNourishIcon"),
            });

            Skills.AddSkillsToFamily(passiveGenericSkill.skillFamily, passiveSkillDef);
        }

        private void AddMiscSkill()
        {
            GenericSkill miscGenericSkill = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, "Misc");

            // The config value is read once, during setup; changing it later has no effect until
            // the next time the character is initialised.
            bool isCursed = GhoulConfig.cursed.Value;
            SkillDef miscSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulMisc",
                skillNameToken = GHOUL_PREFIX + "MISC_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "MISC_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texFeralRageIcon"),
            });

            SkillDef altMiscSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulAltMisc",
                skillNameToken = GHOUL_PREFIX + "ALT_PASSIVE_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "ALT_PASSIVE_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texMutationIcon"),
            });

            Skills.AddSkillsToFamily(miscGenericSkill.skillFamily, miscSkillDef);

            // With the cursed option off, the misc family has a single variant, and
            // altMiscSkillDef is created but reachable from nowhere in this class.
            if (isCursed)
            {
                Skills.AddSkillsToFamily(miscGenericSkill.skillFamily, altMiscSkillDef);
            }
        }

        private void AddPrimarySkills()
        {
            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Primary);

            // Stepped skill running TentacleStrike on the "Weapon" machine; the trailing true is
            // passed into the SkillDefInfo constructor alongside the state and machine name.
            SteppedSkillDef stabSkillDef = Skills.CreateSkillDef<SteppedSkillDef>(new SkillDefInfo
            (
                "GhoulStab",
                GHOUL_PREFIX + "PRIMARY_STAB_NAME",
                GHOUL_PREFIX + "PRIMARY_STAB_DESCRIPTION",
                assetBundle.LoadAsset<Sprite>("texGnawHungIcon"),
                new EntityStates.SerializableEntityStateType(typeof(TentacleStrike)),
                "Weapon",
                true
            ));

            stabSkillDef.keywordTokens = new string[] { GHOUL_PREFIX + "KEYWORD_GHOUL_N1", GHOUL_PREFIX + "KEYWORD_GHOUL_E1" };
            // Two steps alternate. A press within 0.5 s of the previous swing ending continues to
            // the next step; a later press starts over from the first.
            stabSkillDef.stepCount = 2;
            stabSkillDef.stepGraceDuration = 0.5f;
            stabSkillDef.cancelSprintingOnActivation = true;

            // Built with the same settings as the stab, but with the TentacleSweep state. It is
            // stored in a static field and not added to the primary family here.
            tendrilSlapDef = Skills.CreateSkillDef<SteppedSkillDef>(new SkillDefInfo
            (
                "GhoulStab",
                GHOUL_PREFIX + "PRIMARY_SWEEP_NAME",
                GHOUL_PREFIX + "PRIMARY_SWEEP_DESCRIPTION",
                assetBundle.LoadAsset<Sprite>("texGnawHungIcon"),
                new EntityStates.SerializableEntityStateType(typeof(TentacleSweep)),
                "Weapon",
                true
            ));

            tendrilSlapDef.stepCount = 2;
            tendrilSlapDef.stepGraceDuration = 0.5f;
            tendrilSlapDef.cancelSprintingOnActivation = true;

            // Only the stab is offered as a primary in the loadout.
            Skills.AddPrimarySkills(bodyPrefab, stabSkillDef);
        }

        private void AddSecondarySkills()
        {
            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Secondary);

            // Hook runs BaseGrappleState on the "Weapon" machine with a 6 s recharge. Because
            // cooldown begins on skill end, the timer starts only after the grapple state exits.
            SkillDef hook = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulSwing",
                skillNameToken = GHOUL_PREFIX + "SECONDARY_GRAPPLE_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "SECONDARY_GRAPPLE_DESCRIPTION",
                keywordTokens = new string[]
                {
                    GHOUL_PREFIX + "KEYWORD_GHOUL_N1",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_E2",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_BLEED"
                },

                skillIcon = assetBundle.LoadAsset<Sprite>("texRavenousLungeIcon"),

                activationState = new EntityStates.SerializableEntityStateType(typeof(BaseGrappleState)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.Skill,

                baseRechargeInterval = 6f,
                baseMaxStock = 1,

                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 0,

                resetCooldownTimerOnUse = false,
                fullRestockOnAssign = true,
                dontAllowPastMaxStocks = false,
                mustKeyPress = true,
                beginSkillCooldownOnSkillEnd = true,

                isCombatSkill = false,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = false,
                forceSprintDuringState = false,
            });

            // Opts this skill out of the automatic Luminous Shot handling that SkillDef otherwise
            // applies.
            hook.autoHandleLuminousShot = false;

            // Same cooldown and stock values as the hook, except that it consumes one stock. It
            // runs AltGrapple on the "Body" machine, so it competes with the other Body-machine
            // skills instead of the weapon ones.
            SkillDef altHook = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulAltSwing",
                skillNameToken = GHOUL_PREFIX + "SECONDARY_ALTGRAPPLE_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "SECONDARY_ALTGRAPPLE_DESCRIPTION",
                keywordTokens = new string[]
                {
                    GHOUL_PREFIX + "KEYWORD_GHOUL_N1",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_E6"
                },

                skillIcon = assetBundle.LoadAsset<Sprite>("texAltSecondaryIcon"),

                activationState = new EntityStates.SerializableEntityStateType(typeof(AltGrapple)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.Skill,

                baseRechargeInterval = 6f,
                baseMaxStock = 1,

                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,

                resetCooldownTimerOnUse = false,
                fullRestockOnAssign = true,
                dontAllowPastMaxStocks = false,
                mustKeyPress = true,
                beginSkillCooldownOnSkillEnd = true,

                isCombatSkill = false,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = false,
                forceSprintDuringState = false,
            });

            Skills.AddSecondarySkills(bodyPrefab, hook);
            // The alternate grapple becomes a second secondary variant only when the cursed config
            // option is on.
            if (GhoulConfig.cursed.Value)
                Skills.AddSecondarySkills(bodyPrefab, altHook);
        }

        private void AddUtilitySkills()
        {
            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Utility);

            // Block starts the BlockStart state at PrioritySkill so it can interrupt ordinary
            // Skill-priority states. While the block buff is active, the stat hook adds armour and
            // the damage hook turns incoming hits into capped rage.
            SkillDef block = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulBlock",
                skillNameToken = GHOUL_PREFIX + "UTILITY_BLOCK_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "UTILITY_BLOCK_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texRetaliateIcon"),

                keywordTokens = new string[]
                {
                    GHOUL_PREFIX + "KEYWORD_GHOUL_N1",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_E3"
                },

                activationState = new EntityStates.SerializableEntityStateType(typeof(BlockStart)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseRechargeInterval = 7f,
                baseMaxStock = 1,

                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,

                resetCooldownTimerOnUse = false,
                fullRestockOnAssign = true,
                dontAllowPastMaxStocks = false,
                mustKeyPress = true,
                beginSkillCooldownOnSkillEnd = true,

                isCombatSkill = false,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = true,
                forceSprintDuringState = false,
            });

            // Identical to block apart from the AltBlock activation state, so both variants share
            // icon, keywords and a 7 s cooldown.
            SkillDef altBlock = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulAltBlock",
                skillNameToken = GHOUL_PREFIX + "ALT_UTILITY_BLOCK_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "ALT_UTILITY_BLOCK_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texRetaliateIcon"),

                keywordTokens = new string[]
                {
                    GHOUL_PREFIX + "KEYWORD_GHOUL_N1",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_E3"
                },

                activationState = new EntityStates.SerializableEntityStateType(typeof(AltBlock)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseRechargeInterval = 7f,
                baseMaxStock = 1,

                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,

                resetCooldownTimerOnUse = false,
                fullRestockOnAssign = true,
                dontAllowPastMaxStocks = false,
                mustKeyPress = true,
                beginSkillCooldownOnSkillEnd = true,

                isCombatSkill = false,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = true,
                forceSprintDuringState = false,
            });

            // Spin and the launch below are built with 4 s recharges but are only stored
            // statically. AddUtilitySkills at the end of this method offers just block and
            // altBlock.
            spinSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulSpin",
                skillNameToken = GHOUL_PREFIX + "UTILITY_ENRAGED_SPIN_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "UTILITY_ENRAGED_SPIN_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texUtilitySpinIcon"),

                activationState = new EntityStates.SerializableEntityStateType(typeof(EnragedSpin)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseRechargeInterval = 4f,
                baseMaxStock = 1,

                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,

                resetCooldownTimerOnUse = false,
                fullRestockOnAssign = true,
                dontAllowPastMaxStocks = false,
                mustKeyPress = true,
                beginSkillCooldownOnSkillEnd = true,

                isCombatSkill = false,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = true,
                forceSprintDuringState = false,
            });

            // Uses the spin icon and the EnragedLaunch state on the "Body" machine.
            pointSlamSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulAltSlam",
                skillNameToken = GHOUL_PREFIX + "UTILITY_ENRAGED_DEVOUR_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "UTILITY_ENRAGED_DEVOUR_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texUtilitySpinIcon"),

                activationState = new EntityStates.SerializableEntityStateType(typeof(EnragedLaunch)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseRechargeInterval = 4f,
                baseMaxStock = 1,

                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,

                resetCooldownTimerOnUse = false,
                fullRestockOnAssign = true,
                dontAllowPastMaxStocks = false,
                mustKeyPress = true,
                beginSkillCooldownOnSkillEnd = true,

                isCombatSkill = false,
                canceledFromSprinting = false,
                cancelSprintingOnActivation = true,
                forceSprintDuringState = false,
            });

            // The utility family gets two variants, block first and altBlock second.
            Skills.AddUtilitySkills(bodyPrefab, block, altBlock);
        }

        private void AddSpecialSkills()
        {
            GenericSkill specialGenericSkill = Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Special);

            // Frenzy begins with DashStart on the "Body" machine at PrioritySkill, so it can break
            // into lower-priority body states. Fields not set here keep the SkillDefInfo defaults.
            SkillDef frenzy = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulFrenzy",
                skillNameToken = GHOUL_PREFIX + "SPECIAL_FRENZY_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "SPECIAL_FRENZY_DESCRIPTION",

                keywordTokens = new string[]
                {
                    GHOUL_PREFIX + "KEYWORD_GHOUL_N1",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_E4"
                },

                skillIcon = assetBundle.LoadAsset<Sprite>("texFeedingFrenzyIcon"),
                activationState = new EntityStates.SerializableEntityStateType(typeof(DashStart)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseMaxStock = 1,
                baseRechargeInterval = 8f,
                isCombatSkill = true,
                mustKeyPress = true,
            });

            // Runs Tantalize on the "Weapon" machine at Skill priority, so a PrioritySkill state
            // on the same machine, such as block, can interrupt it.
            SkillDef hungryStab = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulHungryStab",
                skillNameToken = GHOUL_PREFIX + "SPECIAL_HUNGRY_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "SPECIAL_HUNGRY_DESCRIPTION",

                keywordTokens = new string[]
                {
                    GHOUL_PREFIX + "KEYWORD_GHOUL_BLEED",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_N1",
                    GHOUL_PREFIX + "KEYWORD_GHOUL_E5"
                },

                skillIcon = assetBundle.LoadAsset<Sprite>("texTantalizeIcon"),
                activationState = new EntityStates.SerializableEntityStateType(typeof(Tantalize)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.Skill,

                baseMaxStock = 1,
                baseRechargeInterval = 8f,
                isCombatSkill = true,
                mustKeyPress = true,
            });


            // Slam, binge and imp spike are stored in static fields only. Each sets
            // fullRestockOnAssign, so a stock is granted as soon as it is assigned to a slot.
            slamSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulSlam",
                skillNameToken = GHOUL_PREFIX + "SPECIAL_ENRAGED_SLAM_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "SPECIAL_ENRAGED_SLAM_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texSpecialSlamIcon"),

                activationState = new EntityStates.SerializableEntityStateType(typeof(SlamFall)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseMaxStock = 1,
                baseRechargeInterval = 12f,
                isCombatSkill = true,
                mustKeyPress = true,

                fullRestockOnAssign = true
            });

            bingeSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulBinge",
                skillNameToken = GHOUL_PREFIX + "SPECIAL_ENRAGED_BINGE_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "SPECIAL_ENRAGED_BINGE_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texSpecialSlamIcon"),

                activationState = new EntityStates.SerializableEntityStateType(typeof(Binge)),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseMaxStock = 1,
                baseRechargeInterval = 8f,
                isCombatSkill = true,
                mustKeyPress = true,

                fullRestockOnAssign = true
            });

            impSpikeSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "GhoulOverlordSpikes",
                skillNameToken = GHOUL_PREFIX + "LORD_VISAGE_SPIKE_ATTACK_NAME",
                skillDescriptionToken = GHOUL_PREFIX + "LORD_VISAGE_SPIKE_ATTACK_DESCRIPTION",

                skillIcon = assetBundle.LoadAsset<Sprite>("texSpecialSlamIcon"),

                activationState = new EntityStates.SerializableEntityStateType(typeof(ShootImpSpike)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,

                baseMaxStock = 1,
                baseRechargeInterval = 8f,
                isCombatSkill = true,
                mustKeyPress = true,

                fullRestockOnAssign = true
            });

            // The special family receives frenzy and then hungryStab, in that order.
            Skills.AddSpecialSkills(bodyPrefab, frenzy, hungryStab);
            // Unlockables are given in variant order: null leaves frenzy always available, and
            // frenzyKillUnlockableDef gates the second variant.
            Skills.AddUnlockablesToFamily(bodyPrefab.GetComponent<SkillLocator>().special.skillFamily, null, GhoulUnlockables.frenzyKillUnlockableDef);
        }

        [Obsolete]
        public override void InitializeSkins()
        {
            // Both the in-game body model and the character-select display need their own skin
            // controller, carrying the same skin list, so a chosen skin index shows the same look
            // in both places.
            ModelSkinController skinControllerBody = prefabCharacterModel.gameObject.AddComponent<ModelSkinController>();
            ModelSkinController skinControllerDisplay = displayPrefab.gameObject.AddComponent<ModelSkinController>();

            // Every skin below is built from these renderer infos; indices 0 to 3 follow the four
            // renderer slots listed in customRendererInfos.
            CharacterModel.RendererInfo[] defaultRenderers = prefabCharacterModel.baseRendererInfos;

            List<SkinDef> skins = new List<SkinDef>();

            #region DefaultSkin
            SkinDef defaultSkin = Skins.CreateSkinDef(GHOUL_PREFIX + "DEFAULT_SKIN_NAME",
                assetBundle.LoadAsset<Sprite>("texMainSkin"),
                defaultRenderers,
                prefabCharacterModel.gameObject,
                null);

            // Mesh names are given in renderer order: body, tendrils up, tendrils down, misc.
            defaultSkin.meshReplacements = Skins.getMeshReplacements(assetBundle, defaultRenderers, new string[]
            {
                "meshGhoulBody",
                "GhoulTendrilsUp",
                "GhoulTendrilsDown",
                "meshMiscTentacles"
            });

            skins.Add(defaultSkin);


            SkinDefParams.FromSkinDef(defaultSkin);
            #endregion

            #region MasterySkin
            // The mastery skin swaps the body and misc meshes and overrides the materials of slots
            // 0 and 3. Slots 1 and 2 keep the tentacle material taken from the default renderers.
            SkinDef masteryskin = Skins.CreateSkinDef(GHOUL_PREFIX + "MASTERY_SKIN_NAME",
           assetBundle.LoadAsset<Sprite>("texMasteryAchievement"),
           defaultRenderers,
           prefabCharacterModel.gameObject,
            GhoulUnlockables.masterySkinUnlockableDef);

            masteryskin.meshReplacements = Skins.getMeshReplacements(assetBundle, defaultRenderers, new string[]
            {
                "meshGhoulTokyoBody",
                "GhoulTendrilsUp",
                "GhoulTendrilsDown",
                "meshGhoulTokyoMouth"
            });

            masteryskin.rendererInfos[0].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulTokyo");
            masteryskin.rendererInfos[3].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulTokyo");

            skins.Add(masteryskin);
            #endregion

            #region GrandMasterySkin
            // Same layout as the mastery skin, except that slot 0 gets the blue body material; it
            // is gated by the grand mastery unlockable.
            SkinDef grandmasteryskin = Skins.CreateSkinDef(GHOUL_PREFIX + "GRAND_MASTERY_SKIN_NAME",
           assetBundle.LoadAsset<Sprite>("texGrandMasteryAchievement"),
           defaultRenderers,
           prefabCharacterModel.gameObject,
            GhoulUnlockables.grandMasterySkinUnlockableDef);

            grandmasteryskin.meshReplacements = Skins.getMeshReplacements(assetBundle, defaultRenderers, new string[]
            {
                "meshGhoulBlueBody",
                "GhoulTendrilsUp",
                "GhoulTendrilsDown",
                "meshGhoulTokyoMouth"
            });

            grandmasteryskin.rendererInfos[0].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulBlueTokyo");
            grandmasteryskin.rendererInfos[3].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulTokyo");

            skins.Add(grandmasteryskin);
            #endregion

            #region CannibalMasterySkin
            // Gated by the doppelganger unlockable; it pairs the unraveled body mesh with the same
            // material overrides as the mastery skin.
            SkinDef cannibalmasteryskin = Skins.CreateSkinDef(GHOUL_PREFIX + "CANNIBAL_MASTERY_SKIN_NAME",
           assetBundle.LoadAsset<Sprite>("texCannibalSkin"),
           defaultRenderers,
           prefabCharacterModel.gameObject,
            GhoulUnlockables.doppelgangerUnlockableDef);

            cannibalmasteryskin.meshReplacements = Skins.getMeshReplacements(assetBundle, defaultRenderers, new string[]
            {
                "meshGhoulUnraveledBody",
                "GhoulTendrilsUp",
                "GhoulTendrilsDown",
                "meshGhoulTokyoMouth"
            });

            cannibalmasteryskin.rendererInfos[0].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulTokyo");
            cannibalmasteryskin.rendererInfos[3].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulTokyo");

            skins.Add(cannibalmasteryskin);
            #endregion

            #region CarnageSkin
            // The only skin that overrides all four slots. It is gated by the same unlockable as
            // the mastery skin, so both become available together.
            SkinDef carnageSkin = Skins.CreateSkinDef(GHOUL_PREFIX + "CARNAGE_SKIN_NAME",
           assetBundle.LoadAsset<Sprite>("texCarnageSkin"),
           defaultRenderers,
           prefabCharacterModel.gameObject,
            GhoulUnlockables.masterySkinUnlockableDef);

            carnageSkin.meshReplacements = Skins.getMeshReplacements(assetBundle, defaultRenderers, new string[]
            {
                "meshCarnageBody",
                "GhoulCarnageTendrilsUp",
                "GhoulCarnageTendrilsDown",
                "meshCarnageMisc"
            });

            carnageSkin.rendererInfos[0].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulCarnage");
            carnageSkin.rendererInfos[1].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulCarnageTentacles");
            carnageSkin.rendererInfos[2].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulCarnageTentacles");
            carnageSkin.rendererInfos[3].defaultMaterial = Materials.LoadMaterial(assetBundle, "matGhoulCarnageMisc");

            skins.Add(carnageSkin);
            #endregion

            // Skin order in this list (default, mastery, grand mastery, cannibal, carnage) is the
            // index players select by; inserting a skin in the middle shifts the later ones.
            skinControllerBody.skins = skins.ToArray();
            skinControllerDisplay.skins = skins.ToArray();
        }

        public override void InitializeCharacterMaster()
        {
            // Builds the AI master from the body prefab. SetupDoppelganger later clones
            // GhoulAI.master, so this must run first.
            GhoulAI.Init(bodyPrefab, masterName);
        }

        /// <summary>
        /// Makes a hostile variant. The clone copies the fully set-up body, with its components,
        /// skills and skins, under a new body name.
        /// </summary>
        public void SetupDoppelganger()
        {
            doppelgangerBodyPrefab = PrefabAPI.InstantiateClone(bodyPrefab, "WelrerenFeralGhoulBody", true);
            CharacterBody body = doppelgangerBodyPrefab.GetComponent<CharacterBody>();
            // baseNameToken becomes a literal name instead of GHOUL_PREFIX + "NAME". As a result,
            // the damage, inventory and pickup hooks, which match on that token, do not treat this
            // clone as the survivor.
            body.baseNameToken = "Feral Ghoul";
            ContentAddition.AddBody(doppelgangerBodyPrefab);

            // The master clone must point at the cloned body; otherwise it would still spawn the
            // player body prefab.
            doppelgangerMasterPrefab = PrefabAPI.InstantiateClone(GhoulAI.master, "WelrerenFeralGhoulMonsterMaster", true);
            doppelgangerMasterPrefab.GetComponent<CharacterMaster>().bodyPrefab = doppelgangerBodyPrefab;
            ContentAddition.AddMaster(doppelgangerMasterPrefab);
        }

        /// <summary>
        /// Subscribes global handlers once, during setup. Each handler filters for this survivor by
        /// name token, prefab or component, because the events fire for every body or HUD in the
        /// game.
        /// </summary>
        private void AddHooks()
        {
            R2API.RecalculateStatsAPI.GetStatCoefficients += RecalculateStatsAPI_GetStatCoefficients;
            HUD.onHudTargetChangedGlobal += HUD_onHudTargetChangedGlobal;
            On.RoR2.UI.CharacterSelectController.Awake += CharacterSelectController_Awake;
            On.EntityStates.Missions.BrotherEncounter.Phase2.OnEnter += Phase2_OnEnter;
            On.RoR2.CharacterBody.OnInventoryChanged += CharacterBody_OnInventoryChanged;
            On.RoR2.GenericPickupController.AttemptGrant += GenericPickupController_AttemptGrant;
            On.RoR2.GlobalEventManager.ServerDamageDealt += GlobalEventManager_ServerDamageDealt;
        }

        /// <summary>
        /// Runs after the original so that damageDealt reflects the hit that was actually applied.
        /// A body that damages itself passes both checks and gains rage both ways.
        /// </summary>
        private void GlobalEventManager_ServerDamageDealt(On.RoR2.GlobalEventManager.orig_ServerDamageDealt orig, DamageReport damageReport)
        {
            orig(damageReport);

            if (damageReport.victim && damageReport.victimBody && damageReport.victimBody.baseNameToken == bodyInfo.bodyNameToken)
            {
                // While blocking, 80% of the hit is recorded as blocked damage. Rage gain is 1.4 ×
                // damage × takeDamageCoefficient, capped at 30% of rageThreshold per hit. Example:
                // with 100 damage, a coefficient of 1 and a threshold of 100, the value is 140,
                // which clamps to 30.
                if (damageReport.victimBody.HasBuff(GhoulBuffs.blockBuff))
                {
                    damageReport.victimBody.GetComponent<GhoulWeaponComponent>().blockedDamage += damageReport.damageDealt * 0.8f;
                    float value = damageReport.damageDealt * 1.4f * damageReport.victimBody.GetComponent<GhoulWeaponComponent>().takeDamageCoefficient;
                    float clampedRage = Mathf.Clamp(value, 0f, damageReport.victimBody.GetComponent<GhoulWeaponComponent>().rageThreshold * 0.3f);
                    damageReport.victimBody.GetComponent<GhoulWeaponComponent>().rageValue += clampedRage;
                }
                else
                {
                    // Without a block, rage rises by damage × takeDamageCoefficient with no cap;
                    // 100 damage at a coefficient of 1 adds 100.
                    damageReport.victimBody.GetComponent<GhoulWeaponComponent>().rageValue += damageReport.damageDealt * damageReport.victimBody.GetComponent<GhoulWeaponComponent>().takeDamageCoefficient;
                }
            }
            if (damageReport.attacker && damageReport.attackerBody && damageReport.attackerBody.baseNameToken == bodyInfo.bodyNameToken)
            {
                // Damage dealt by this survivor feeds AddEnraged with a second argument of zero.
                damageReport.attackerBody.GetComponent<GhoulWeaponComponent>().AddEnraged(damageReport.damageDealt, 0f);
            }
        }

        /// <summary>
        /// Item behaviours are synced before the original handler runs. AddItemBehavior adds or
        /// updates each mutation's behaviour to match the current stack count, and a count of zero
        /// removes it.
        /// </summary>
        private void CharacterBody_OnInventoryChanged(On.RoR2.CharacterBody.orig_OnInventoryChanged orig, CharacterBody self)
        {
            if (self && self.baseNameToken == bodyInfo.bodyNameToken)
            {
                self.AddItemBehavior<TestItem>(self.inventory.GetItemCountEffective(GhoulItems.testItemDef));
                self.AddItemBehavior<DefaultEnragedMutation>(self.inventory.GetItemCountEffective(GhoulItems.defaultEnragedItemDef));
                self.AddItemBehavior<SlamItemMutation>(self.inventory.GetItemCountEffective(GhoulItems.slamItemDef));
                self.AddItemBehavior<ThirdEyeItemMutation>(self.inventory.GetItemCountEffective(GhoulItems.thirdEyeItemDef));
                self.AddItemBehavior<OneEyeKingItemMutation>(self.inventory.GetItemCountEffective(GhoulItems.overlordItemDef));
            }

            orig(self);
        }

        /// <summary>
        /// Blocks mutation-tier pickups in two cases: for any body other than this survivor, and
        /// for this survivor when it already holds at least one of that item. Returning early skips
        /// orig, so nothing is granted.
        /// </summary>
        private static void GenericPickupController_AttemptGrant(On.RoR2.GenericPickupController.orig_AttemptGrant orig, GenericPickupController self, CharacterBody body)
        {
            if (self && body)
            {
                // Invalid pickup indices and non-mutation items fall through to the original grant
                // unchanged.
                if (self.pickupIndex.isValid)
                {
                    ItemDef pickItemDef = ItemCatalog.GetItemDef(PickupCatalog.GetPickupDef(self.pickupIndex).itemIndex);
                    if (pickItemDef && pickItemDef._itemTierDef == GhoulItems.mutationTier)
                    {
                        // Compares against the constant directly; the result matches
                        // bodyInfo.bodyNameToken, which is built from the same prefix and suffix.
                        if (body.baseNameToken != GHOUL_PREFIX + "NAME")
                        {
                            return;
                        }
                        else
                        {
                            if (body.inventory && body.inventory.GetItemCountEffective(pickItemDef) > 0)
                                return;
                        }
                    }
                }
            }

            orig(self, body);
        }

        /// <summary>
        /// Runs after the original phase setup. When the config flag is on, it gives the music
        /// component only to survivor bodies this client has authority over, so each player
        /// triggers it only for their own character.
        /// </summary>
        private void Phase2_OnEnter(On.EntityStates.Missions.BrotherEncounter.Phase2.orig_OnEnter orig, EntityStates.Missions.BrotherEncounter.Phase2 self)
        {
            orig(self);

            if (GhoulConfig.unravelOnFinalBoss.Value)
            {
                foreach (GhoulWeaponComponent wep in GameObject.FindObjectsOfType<GhoulWeaponComponent>())
                {
                    if (wep && wep.GetComponent<CharacterBody>().hasAuthority)
                    {
                        wep.gameObject.AddComponent<GhoulMusicComponent>();
                    }
                }
            }
        }

        /// <summary>
        /// Fires whenever any HUD changes target. It only acts when the target master spawns this
        /// exact body prefab, which excludes the doppelganger clone, and when the local client has
        /// authority over that master.
        /// </summary>
        private void HUD_onHudTargetChangedGlobal(HUD hud)
        {
            if (hud.targetBodyObject && hud.targetMaster && hud.targetMaster.bodyPrefab == CharacterBase<GhoulSurvivor>.instance.bodyPrefab)
            {
                if (!hud.targetMaster.hasAuthority) return;
                // The gauge and the vignette are created under the HUD's MainUIArea and wired to
                // this HUD and the target's weapon component, which they read rage from. Each
                // qualifying target change creates a new pair.
                GameObject gauge = GameObject.Instantiate(GhoulAssets.rageMeter, hud.mainContainer.transform.Find("MainUIArea").transform);
                gauge.GetComponent<GhoulRageBar>().targetHud = hud;
                gauge.GetComponent<GhoulRageBar>().wep = hud.targetBodyObject.GetComponent<GhoulWeaponComponent>();
                // Offsets the gauge from its anchor in UI units so that it sits beside the
                // existing HUD elements.
                gauge.GetComponent<RectTransform>().anchoredPosition = new Vector2(62f, -36f);

                GameObject vignette = GameObject.Instantiate(GhoulAssets.vignette, hud.mainContainer.transform.Find("MainUIArea").transform);
                vignette.GetComponent<GhoulVignette>().targetHud = hud;
                vignette.GetComponent<GhoulVignette>().wep = hud.targetBodyObject.GetComponent<GhoulWeaponComponent>();
            }
        }

        /// <summary>
        /// Called for every body during stat recalculation. Only the buff checks and the weapon
        /// component check limit which bodies are affected.
        /// </summary>
        private void RecalculateStatsAPI_GetStatCoefficients(CharacterBody sender, R2API.RecalculateStatsAPI.StatHookEventArgs args)
        {
            if (sender.HasBuff(GhoulBuffs.blockBuff))
            {
                // Blocking trades mobility for defence: a flat armour bonus, plus a movement
                // reduction applied through the reduction multiplier.
                args.armorAdd += 125f;
                args.moveSpeedReductionMultAdd += 0.3f;
            }

            // Only bodies that have the weapon component and are currently enraged get the extra
            // sprint speed.
            if (sender.GetComponent<GhoulWeaponComponent>() != null && sender.GetComponent<GhoulWeaponComponent>().isEnraged)
            {
                args.sprintSpeedAdd += 0.57f;
            }

            if (sender.HasBuff(GhoulBuffs.feralAffix))
            {
                args.damageMultAdd += -0.1f; //10% damage reduction 
                args.healthMultAdd += 1.2f; //behaves like +120% bonus hp
            }
        }

        /// <summary>
        /// Runs after the original Awake and adds the menu listener only when one is missing, so
        /// entering character select again does not stack duplicate listeners.
        /// </summary>
        private static void CharacterSelectController_Awake(On.RoR2.UI.CharacterSelectController.orig_Awake orig, CharacterSelectController self)
        {
            orig(self);

            if (self)
            {
                GhoulCharacterMenuListener listener = self.GetComponent<GhoulCharacterMenuListener>();
                if (!listener) listener = self.gameObject.AddComponent<GhoulCharacterMenuListener>();
            }
        }
    }
}
