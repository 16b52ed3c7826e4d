/*
 * Loads and prepares the Ghoul survivor's effects, sounds, animators, materials, HUD prefabs,
 * projectiles, pickup and icons, storing each in a public static field that other code reads. Init
 * must run first, because it stores the asset bundle in _assetBundle, and every helper reads it.
 * Init then registers two network hit sounds and calls the helpers in a fixed order. That order
 * matters where one asset feeds another: CreateEffects builds bombExplosionEffect before
 * CreateProjectiles gives it to the bomb as its impact effect.
 */
using R2API;
using UnityEngine;
using RoR2;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2.UI;
using RoR2.Projectile;
using GhoulMod.Modules;

namespace GhoulMod.Survivors.Ghoul
{
    public static class GhoulAssets
    {
        // particle effects
        public static GameObject essenceObject;
        /// <summary>
        /// Panel prefab that the essence pickup opens; CreateEssenceObject builds it before
        /// essenceObject so it can be assigned as that pickup's panelPrefab.
        /// </summary>
        public static GameObject essenceUIObject;
        public static GameObject essenceDisplay;
        public static GameObject tendrilThrustEffect;
        public static GameObject tendrilSweepEffect;
        public static GameObject dashEffect;
        public static GameObject tantalizeStabEffect;
        public static GameObject bloodEffect;
        public static GameObject bloodDripEffect;
        public static GameObject altSlamIndicator;
        public static GameObject swordHitImpactEffect;
        public static GameObject bloodSplatEffect;
        public static GameObject tentacleTerrainImpact;

        public static GameObject blinkPrefab;


        // networked hit sounds
        public static NetworkSoundEventDef swordHitSoundEvent;

        public static NetworkSoundEventDef swordHitSoundEventHeavy;

        // character icons
        public static Texture baseIcon;

        public static Texture tokyoIcon;
        public static Texture carnageIcon;

        //grenade
        public static GameObject bombExplosionEffect;



        public static GameObject slamDecal;





        public static GameObject lobby_RoarShake;

        // animation
        public static RuntimeAnimatorController mainAnimController;

        /// <summary>
        /// Stays null until CacheAnimators runs; holds the animGhoulEnrage controller, while
        /// mainAnimController holds animGhoul.
        /// </summary>
        public static RuntimeAnimatorController enragedAnimController;

        public static GameObject rageMeter;

        public static GameObject vignette;

        public static Texture defaultCrosshair;

        public static Texture grappleCrosshair;

        public static GameObject impSpikePrefab;

        public static GameObject bombProjectilePrefab;

        /// <summary>
        /// Set only by Init; every other loader here reads it, so calling one before Init
        /// dereferences null.
        /// </summary>
        private static AssetBundle _assetBundle;

        /// <summary>
        /// Red-tinted copy of the void corruption overlay, built by CreateEnrageOverlayMat.
        /// </summary>
        public static Material targetOverlayMat;

        public static Material impOverlayMat;

        public static void Init(AssetBundle assetBundle)
        {
            _assetBundle = assetBundle;

            swordHitSoundEvent = Content.CreateAndAddNetworkSoundEventDef("Play_Ghoul_Attack_Impact");
            swordHitSoundEventHeavy = Content.CreateAndAddNetworkSoundEventDef("Play_Ghoul_Attack_Impact_Heavy");
            // Passes the bundle's Base_Icon sprite and a one-line description to Config.InitROO.
            GhoulMod.Modules.Config.InitROO(_assetBundle.LoadAsset<Sprite>("Base_Icon"), "I am the [City] Ghoul.");
            CreateEffects();
            CacheAnimators();
            CreateProjectiles();
            CreateEnrageOverlayMat();
            CreateHudElements();
            CreateSlamGround();
            CreateCrosshairIcons();
            CreateEssenceObject();
            CacheIcons();
        }

        //Particle FX
        private static void CreateEffects()
        {
            CreateBombExplosionEffect();
            tendrilThrustEffect = Asset.LoadEffect(_assetBundle, "GhoulTendrilStrikeEffect", true);
            tendrilSweepEffect = Asset.LoadEffect(_assetBundle, "GhoulTendrilSweepEffect", true);

            // Unlike the neighbouring calls, this one passes an extra empty string and false.
            swordHitImpactEffect = Asset.LoadEffect(_assetBundle, "BloodGushEffectSmall", "", false);


            tantalizeStabEffect = Asset.LoadEffect(_assetBundle, "GhoulTantalizeEffect", true);


            altSlamIndicator = _assetBundle.LoadAsset<GameObject>("GhoulAltSlamIndicator");
            // Instantiate copies the game's shared rim material, so the red tint below changes
            // only the copy and not every other area indicator that uses the original.
            Material altSlamMat = GameObject.Instantiate(Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matAreaIndicatorRim.mat").WaitForCompletion());
            altSlamMat.SetColor("_TintColor", Color.red);
            // Assigns the material to the bundle prefab itself, so every instance of the indicator
            // shares the red rim.
            altSlamIndicator.transform.Find("Expander/Rim").GetComponent<MeshRenderer>().sharedMaterial = altSlamMat;

            lobby_RoarShake = _assetBundle.LoadAsset<GameObject>("Lobby_RoarShake");

            // The false argument leaves this clone unregistered for networking; the
            // EffectComponent is then removed, so the clone keeps only its visual parts.
            tentacleTerrainImpact = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/DLC2/FalseSon/OmniImpactVFXFalseSonGroundSlam.prefab").WaitForCompletion(), "WelrerenGhoulTerrainDust", false);
            if (tentacleTerrainImpact.GetComponent<RoR2.EffectComponent>()) GameObject.Destroy(tentacleTerrainImpact.GetComponent<RoR2.EffectComponent>());

            dashEffect = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Common/VFX/CharacterLandImpact.prefab").WaitForCompletion(), "WelrerenGhoulDashDust", false);
            if (dashEffect.GetComponent<EffectComponent>()) GameObject.Destroy(dashEffect.GetComponent<EffectComponent>());
            // Without ParticleSystemColorFromEffectData, the dust keeps its own particle colours
            // instead of taking them from effect data.
            if (dashEffect.GetComponent<ParticleSystemColorFromEffectData>()) GameObject.Destroy(dashEffect.GetComponent<ParticleSystemColorFromEffectData>());
            // Rotates the whole dust prefab 90 degrees about X, so each spawned copy starts from
            // that orientation.
            dashEffect.transform.rotation = Quaternion.Euler(90, 0, 0);



            bloodEffect = _assetBundle.LoadAsset<GameObject>("BloodDripEffect");
            bloodDripEffect = _assetBundle.LoadAsset<GameObject>("BloodPourEffect");
        }

        private static void CreateEssenceObject()
        {
            // Clones the option-picker panel with network registration (true) and swaps its label
            // token, so the panel shows the essence subtitle instead of the original text.
            essenceUIObject = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/DLC1/OptionPickup/OptionPickerPanel.prefab").WaitForCompletion(), "WelrerenGhoulEssenceUI", true);
            LanguageTextMeshController essenceController = essenceUIObject.transform.Find("MainPanel/Juice/Label").GetComponent<LanguageTextMeshController>();
            essenceController.token = "WELREREN_GHOUL_ESSENCE_PICKUP_INTERACTION_SUBTITLE";
            

            // Also cloned as networked; its PickupPickerController is pointed at the panel made
            // above and given the essence prompt token.
            essenceObject = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/DLC1/OptionPickup/OptionPickup.prefab").WaitForCompletion(), "WelrerenGhoulEssence", true);
            essenceObject.GetComponent<PickupPickerController>().panelPrefab = essenceUIObject;
            essenceObject.GetComponent<PickupPickerController>().contextString = "WELREREN_GHOUL_ESSENCE_PICKUP_INTERACTION_PROMPT";

            // The display name is set only if the clone carries a GenericDisplayNameProvider.
            if (essenceObject.GetComponent<GenericDisplayNameProvider>())
            {
                essenceObject.GetComponent<GenericDisplayNameProvider>().displayToken = "WELREREN_GHOUL_ESSENCE_PICKUP_NAME";
            }

            // The materials below are assigned by child index, so they depend on the order of
            // children under this path: child 0 needs a MeshRenderer, and children 1 and 2 need
            // ParticleSystemRenderers.
            Transform essenceMeshes = essenceObject.transform.Find("PickupDisplay/Mesh/Sphere, Core").transform;

            essenceMeshes.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
            essenceMeshes.GetChild(1).GetComponent<ParticleSystemRenderer>().sharedMaterial = Addressables.LoadAssetAsync<Material>("RoR2/Base/moon2/matBloodSiphon.mat").WaitForCompletion();
            essenceMeshes.GetChild(2).GetComponent<ParticleSystemRenderer>().sharedMaterial = Addressables.LoadAssetAsync<Material>("RoR2/Base/Common/VFX/matBloodHumanLarge.mat").WaitForCompletion();
        }

        private static void CacheAnimators()
        {
            mainAnimController = _assetBundle.LoadAsset<RuntimeAnimatorController>("animGhoul");
            enragedAnimController = _assetBundle.LoadAsset<RuntimeAnimatorController>("animGhoulEnrage");
        }

        private static void CreateEnrageOverlayMat()
        {
            // Both overlays are copies, so tinting them red leaves the game's own void and imp
            // materials unchanged.
            targetOverlayMat = GameObject.Instantiate(Addressables.LoadAssetAsync<Material>("RoR2/DLC1/VoidSurvivor/matVoidSurvivorCorruptOverlay 1.mat").WaitForCompletion());
            targetOverlayMat.SetColor("_TintColor", Color.red);
            impOverlayMat = GameObject.Instantiate(Addressables.LoadAssetAsync<Material>("RoR2/Base/Imp/matImpBossDissolve.mat").WaitForCompletion());
            impOverlayMat.SetColor("_TintColor", Color.red);

        }

        private static void CreateHudElements()
        {
            //enrage meter
            rageMeter = _assetBundle.LoadAsset<GameObject>("GhoulEnrageMeter");
            // Adding the component to the bundle prefab means every instantiated meter carries
            // GhoulRageBar, as every vignette carries GhoulVignette.
            rageMeter.AddComponent<GhoulRageBar>();

            //vignette
            vignette = _assetBundle.LoadAsset<GameObject>("GhoulVignetteUI");
            vignette.AddComponent<GhoulVignette>();
        }
        



        private static void CreateSlamGround()
        {
            // The false flag leaves this slam clone unregistered for networking; it keeps only
            // visual components once the effect-data colour component and EffectComponent are
            // removed.
            slamDecal = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/BeetleGuard/BeetleGuardGroundSlam.prefab").WaitForCompletion(), "WelrerenGhoulSlamImpact", false);
            if (slamDecal.GetComponent<ParticleSystemColorFromEffectData>()) GameObject.Destroy(slamDecal.GetComponent<ParticleSystemColorFromEffectData>());
            if (slamDecal.GetComponent<EffectComponent>()) GameObject.Destroy(slamDecal.GetComponent<EffectComponent>());
        }

        private static void CreateBombExplosionEffect()
        {
            bombExplosionEffect = Asset.LoadEffect(_assetBundle, "BombExplosionEffect", "GhoulSlamExplosion", false);

            // If the effect failed to load, the method returns before configuring anything, and
            // bombExplosionEffect stays null.
            if (!bombExplosionEffect) return;

            EffectComponent effect = bombExplosionEffect.GetComponent<EffectComponent>();
            // applyScale makes the spawned effect follow the scale it is given; noEffectData marks
            // the effect as not needing effect data.
            effect.applyScale = true;
            effect.noEffectData = true;

            ShakeEmitter shaky = bombExplosionEffect.AddComponent<ShakeEmitter>();
            shaky.amplitudeTimeDecay = true;
            shaky.duration = 0.5f;
            shaky.radius = 200f;
            // Keeps the shake radius fixed at 200 even when applyScale enlarges the effect.
            shaky.scaleShakeRadiusWithLocalScale = false;
            // A 40 Hz wave of amplitude 1 that decays over the 0.5-second duration.
            shaky.wave = new Wave
            {
                amplitude = 1f,
                frequency = 40f,
                cycleOffset = 0f
            };
        }

        private static void CreateProjectiles()
        {
            // Both prefabs must be built first, because the two AddProjectilePrefab calls below
            // register whatever the fields hold at that moment.
            CreateBombProjectile();

            CreateSpike();
            
            
            Content.AddProjectilePrefab(impSpikePrefab);
            Content.AddProjectilePrefab(bombProjectilePrefab);

        }
        private static void CreateSpike()
        {
            impSpikePrefab = PrefabAPI.InstantiateClone(Addressables.LoadAssetAsync<GameObject>("RoR2/Base/ImpBoss/ImpVoidspikeProjectile.prefab").WaitForCompletion(), "WelrerenGhoulSpikePrefab", false);
        }

        private static void CreateBombProjectile()
        {
            bombProjectilePrefab = Asset.CloneProjectilePrefab("CommandoGrenadeProjectile", "HenryBombProjectile");

            // Replaces the cloned explosion component with a fresh one and configures only the
            // fields set below.
            UnityEngine.Object.Destroy(bombProjectilePrefab.GetComponent<ProjectileImpactExplosion>());
            ProjectileImpactExplosion bombImpactExplosion = bombProjectilePrefab.AddComponent<ProjectileImpactExplosion>();
            // Deals full damage across the whole 16-unit radius, since FalloffModel.None applies
            // no distance reduction.
            bombImpactExplosion.blastRadius = 16f;
            bombImpactExplosion.blastDamageCoefficient = 1f;
            bombImpactExplosion.falloffModel = BlastAttack.FalloffModel.None;
            bombImpactExplosion.destroyOnEnemy = true;
            bombImpactExplosion.lifetime = 12f;
            bombImpactExplosion.impactEffect = bombExplosionEffect;
            bombImpactExplosion.lifetimeExpiredSound = Content.CreateAndAddNetworkSoundEventDef("HenryBombExplosion");
            // timerAfterImpact with 0.1 makes the bomb detonate 0.1 s after its first impact;
            // otherwise it expires after 12 s, and it is destroyed on hitting an enemy.
            bombImpactExplosion.timerAfterImpact = true;
            bombImpactExplosion.lifetimeAfterImpact = 0.1f;

            ProjectileController bombController = bombProjectilePrefab.GetComponent<ProjectileController>();
            // A custom ghost is built only when the bundle contains HenryBombGhost.
            if (_assetBundle.LoadAsset<GameObject>("HenryBombGhost") != null) bombController.ghostPrefab = Asset.CreateProjectileGhostPrefab(_assetBundle, "HenryBombGhost");
            // An empty startSound clears the launch sound.
            bombController.startSound = "";
        }

        public static void CacheIcons()
        {
            baseIcon = LoadCharacterIcon("Base");
            tokyoIcon = LoadCharacterIcon("Kaneki");
            carnageIcon = LoadCharacterIcon("Carnage");
        }

        /// <summary>
        /// Looks up the sprite named charactername + "_Icon" and returns its texture. For example,
        /// "Carnage" loads "Carnage_Icon"; if that name is absent, it logs an error and returns the
        /// Base_Icon texture.
        /// </summary>
        internal static Texture LoadCharacterIcon(string charactername)
        {

            if (_assetBundle.Contains(charactername + "_Icon"))
            {
                return _assetBundle.LoadAsset<Sprite>(charactername + "_Icon").texture;
            }
            else
            {
                Log.Error("AssetBundle does not contain icon sprite from that character. Returning Default. ");
                return _assetBundle.LoadAsset<Sprite>("Base_Icon").texture;
            }

        }



        public static void CreateCrosshairIcons()
        {
            // Reads .texture from each sprite, so both crosshairs are stored as Textures rather
            // than Sprites.
            defaultCrosshair = _assetBundle.LoadAsset<Sprite>("ghoulCrosshair_NoGrapple").texture;
            grappleCrosshair = _assetBundle.LoadAsset<Sprite>("crosshairRing").texture;
        }
    }
}
