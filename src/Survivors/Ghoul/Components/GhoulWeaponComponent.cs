/*
 * Holds this survivor's per-body state that the HUD rage bar, vignette and crosshair read: rage,
 * drain speed, blocked damage, and the enraged, blocking, grapple and detection flags. It also
 * puts rage overlays on the model and ties the body to a GhoulInvasionManager on its master when
 * the alternative misc skill is equipped. It sets the portrait icon once from the chosen skin.
 * Start caches the body, model locator and skin controller, and FixedUpdate retries skin
 * validation until a skin index is known.
 */
using EntityStates;
using GhoulMod.Survivors.Ghoul.SkillStates;
using R2API.Networking.Interfaces;
using RoR2;
using RoR2.UI;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Components
{
    public class GhoulWeaponComponent : MonoBehaviour
    {
        public float takeDamageCoefficient = 1.1f;
        /// <summary>
        /// Scales every rage gain in AddEnraged.
        /// </summary>
        public float dealDamageCoefficient = .3f;
        public float itemDamageCoefficient = .25F;
        public float rageValue = 0;
        public float drainSpeed;
        public float blockedDamage = 0;
        public float rageThreshold = 0;
        /// <summary>
        /// Set by AddEnraged to the given grace plus 0.4 seconds.
        /// </summary>
        internal float graceDelay = 0;
        public bool isEnraged = false;
        public bool isBlocking = false;
        public bool grapplable = false;
        public bool enemyDetected = false;

        private RoR2.UI.HUD hud = null;
        /// <summary>
        /// Once true, ValidateSkin returns at once, so the portrait is set a single time per body.
        /// </summary>
        private bool validatedSkin = false;
        private TemporaryOverlayInstance temporaryOverlay;
        private TemporaryOverlayInstance impTempOverlay;
        private ModelSkinController skinController;
        private CharacterBody characterBody;
        private ModelLocator locator;
        public GhoulInvasionManager _invasion;

        DccsPool stagePool;

        internal float cravingTimer;

        /// <summary>
        /// Returns the cached manager if there is one. Otherwise, when the misc skill family's base
        /// skill is GhoulAltMisc, it finds or adds a manager on the master, registers this
        /// component, caches it and stores the stage's monster pool. It returns null when the body
        /// has no master or another misc skill is equipped.
        /// </summary>
        public GhoulInvasionManager invasion
        {
            get
            {
                if (_invasion) return _invasion;
                else if (characterBody && characterBody.master)
                {
                    if (GetComponent<SkillLocator>().FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulAltMisc")
                    {
                        var im = characterBody.master.GetComponent<GhoulInvasionManager>();
                        // Reusing an existing manager keeps one per master even across respawned
                        // bodies.
                        if (!im) im = characterBody.master.gameObject.AddComponent<GhoulInvasionManager>();
                        im.SetGhoul(this);
                        _invasion = im;
                        stagePool = ClassicStageInfo.instance.GetMonsterDccsPool;
                        Log.Debug("This invasion thing working?");
                        return im;
                    }
                }
                return null;
            }
        }

        private void Start()
        {
            characterBody = GetComponent<CharacterBody>();
            locator = GetComponent<ModelLocator>();
            skinController = locator.modelTransform.gameObject.GetComponent<ModelSkinController>();

            // Start links only player-controlled bodies; any other body gets linked the first time
            // invasion is read.
            if (GetComponent<SkillLocator>().FindSkillByFamilyName("WelrerenGhoulBodyMiscFamily").baseSkill.skillName == "GhoulAltMisc")
            {
                if (characterBody.isPlayerControlled)
                {
                    GhoulInvasionManager im = characterBody.master.GetComponent<GhoulInvasionManager>();
                    if (!im)
                    {
                        im = characterBody.master.gameObject.AddComponent<GhoulInvasionManager>();
                    }
                    im.SetGhoul(this);
                    _invasion = im;
                }
            }
        }

        /// <summary>
        /// Rage gain is additive times dealDamageCoefficient times a hunger factor: 10 additive
        /// gives 10 × 0.3 = 3, or 10 × 0.3 × 2.2 = 6.6 with the hunger buff. The grace delay is
        /// replaced, not added to.
        /// </summary>
        public void AddEnraged(float additive, float graceAdd)
        {
            var hunger = 1f;
            if (GetComponent<CharacterBody>().HasBuff(GhoulBuffs.hungerBuff)) hunger = 2.2f;
            rageValue += additive * dealDamageCoefficient * hunger;
            graceDelay = graceAdd + .4f;
        }

        /// <summary>
        /// With the default infinite duration the overlay stays until RemoveOverlay shortens it.
        /// </summary>
        public void EnrageOverlay(float duration = float.PositiveInfinity)
        {
            var modelLocator = GetComponent<ModelLocator>();
            if (modelLocator)
            {
                var model = modelLocator.modelTransform;
                if (model)
                {
                    temporaryOverlay = TemporaryOverlayManager.AddOverlay(model.gameObject);
                    temporaryOverlay.duration = duration;
                    temporaryOverlay.destroyComponentOnEnd = true;
                    temporaryOverlay.originalMaterial = GhoulAssets.targetOverlayMat;
                    temporaryOverlay.inspectorCharacterModel = model.GetComponent<CharacterModel>();
                    // Alpha eases from 1 at the start of the curve to 0 at its end.
                    temporaryOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
                    temporaryOverlay.animateShaderAlpha = true;
                    temporaryOverlay.AddToCharacterModel(model.GetComponent<CharacterModel>());
                }
            }
        }

        /// <summary>
        /// Kept in its own field so the imp overlay and the enrage overlay can exist at the same
        /// time.
        /// </summary>
        public void ImpOverlay(float duration)
        {
            var modelLocator = GetComponent<ModelLocator>();
            if (modelLocator)
            {
                var model = modelLocator.modelTransform;
                if (model)
                {
                    impTempOverlay = TemporaryOverlayManager.AddOverlay(model.gameObject);
                    impTempOverlay.duration = duration;
                    impTempOverlay.destroyComponentOnEnd = true;
                    impTempOverlay.originalMaterial = GhoulAssets.impOverlayMat;
                    impTempOverlay.inspectorCharacterModel = model.GetComponent<CharacterModel>();
                    impTempOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
                    impTempOverlay.animateShaderAlpha = true;
                    impTempOverlay.AddToCharacterModel(model.GetComponent<CharacterModel>());
                }
            }
        }

        /// <summary>
        /// Requires EnrageOverlay to have run first, since temporaryOverlay is used without a
        /// check; it shortens that overlay's duration to 2 seconds with the same fading curve.
        /// </summary>
        public void RemoveOverlay()
        {
            var modelLocator = GetComponent<ModelLocator>();
            if (modelLocator)
            {
                var model = modelLocator.modelTransform;
                if (model)
                {
                    temporaryOverlay.duration = 2f;
                    temporaryOverlay.alphaCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
                }
            }
        }
        public void DeterminePrey()
        {
            // Restarts the craving countdown from zero.
            cravingTimer = 0;
        }

        public void FixedUpdate()
        {
            ValidateSkin();
        }

        private void ValidateSkin()
        {
            if (validatedSkin) return;
            // An index of -1 means the controller has not applied a skin yet, so validation waits
            // for a later step.
            if (skinController && skinController.currentSkinIndex == -1) return;

            if (characterBody && skinController && skinController.skins != null && skinController.skins.Length > 0)
            {
                if (skinController.currentSkinIndex < skinController.skins.Length)
                {
                    var skindef = skinController.skins[skinController.currentSkinIndex];
                    if (skindef)
                    {
                        validatedSkin = true;
                        // Skin 0 keeps the body's default portrait.
                        if (skinController.currentSkinIndex > 0)
                        {
                            // The mastery, grand mastery and cannibal skins use the Kaneki
                            // portrait, the cleansed and void skins use Base, and carnage uses
                            // Carnage. Any other token leaves the portrait alone but still counts
                            // as validated.
                            switch(skindef.nameToken)
                            {
                                case "WELREREN_GHOUL_MASTERY_SKIN_NAME":
                                    characterBody.portraitIcon = GhoulAssets.LoadCharacterIcon("Kaneki");
                                    break;
                                case "WELREREN_GHOUL_GRAND_MASTERY_SKIN_NAME":
                                    characterBody.portraitIcon = GhoulAssets.LoadCharacterIcon("Kaneki");
                                    break;
                                case "WELREREN_GHOUL_CANNIBAL_MASTERY_SKIN_NAME":
                                    characterBody.portraitIcon = GhoulAssets.LoadCharacterIcon("Kaneki");
                                    break;
                                case "WELREREN_GHOUL_CLEANSED_SKIN_NAME":
                                    characterBody.portraitIcon = GhoulAssets.LoadCharacterIcon("Base");
                                    break;
                                case "WELREREN_GHOUL_VOID_SKIN_NAME":
                                    characterBody.portraitIcon = GhoulAssets.LoadCharacterIcon("Base");
                                    break;
                                case "WELREREN_GHOUL_CARNAGE_SKIN_NAME":
                                    characterBody.portraitIcon = GhoulAssets.LoadCharacterIcon("Carnage");
                                    break;
                            }
                        }
                        
                    }
                }
            }

        }
    }
}
