/*
 * Template for building a character's prefabs, with T being the concrete subclass so that each one
 * has its own static instance. Initialize records the instance, loads the asset bundle the
 * subclass names and runs InitializeCharacter. InitializeCharacter builds the body prefab and then
 * applies item displays to its model; this order is needed because the displays use the model that
 * the body step creates. Entity state machines, skills, skins and the master are left abstract and
 * are not called from here.
 */
using RoR2;
using UnityEngine;

namespace GhoulMod.Modules.Characters
{
    public abstract class CharacterBase<T> where T : CharacterBase<T>
    {
        /// <summary>
        /// Set by Initialize; a static field is separate for each generic instantiation, so there
        /// is one per concrete T.
        /// </summary>
        public static T instance;

        public abstract string assetBundleName { get; }

        public abstract string bodyName { get; }

        public abstract string masterName { get; }

        public abstract string modelPrefabName { get; }

        public abstract BodyInfo bodyInfo { get; }

        public abstract CustomRendererInfo[] customRendererInfos { get; }

        public abstract ItemDisplaysBase itemDisplays { get; }

        public abstract AssetBundle assetBundle { get; protected set; }

        public abstract GameObject bodyPrefab { get; protected set; }

        public abstract CharacterBody prefabCharacterBody { get; protected set; }

        public abstract GameObject characterModelObject { get; protected set; }

        public abstract CharacterModel prefabCharacterModel { get; protected set; }

        public virtual void Initialize()
        {
            instance = this as T;
            // The bundle is resolved next to the plug-in's dll.
            assetBundle = Asset.LoadAssetBundle(assetBundleName);

            InitializeCharacter();
        }

        public virtual void InitializeCharacter()
        {
            InitializeCharacterBodyPrefab();

            InitializeItemDisplays();
        }

        protected virtual void InitializeCharacterBodyPrefab()
        {
            // The model prefab is looked up by name in the bundle; the body is cloned from the
            // game's base body and named bodyInfo.bodyName.
            bodyPrefab = Prefabs.CreateBodyPrefab(assetBundle.LoadAsset<GameObject>(modelPrefabName), bodyInfo);
            prefabCharacterBody = bodyPrefab.GetComponent<CharacterBody>();

            // Renderer setup needs the model that CreateBodyPrefab placed, hence the order.
            prefabCharacterModel = Prefabs.SetupCharacterModel(bodyPrefab, customRendererInfos);
            characterModelObject = prefabCharacterModel.gameObject;

            // Registered here so that ContentPacks hands it to the game.
            Content.AddCharacterBodyPrefab(bodyPrefab);
        }

        public virtual void InitializeItemDisplays()
        {
            itemDisplays.SetItemDisplays(prefabCharacterModel);
        }

        public abstract void InitializeEntityStateMachines();

        public abstract void InitializeSkills();

        public abstract void InitializeSkins();

        public abstract void InitializeCharacterMaster();
    }

    // What the body prefab is made from.
    public class BodyInfo
    {
        /// <summary>
        /// Becomes the body prefab's name.
        /// </summary>
        public string bodyName;
        public string bodyNameToken;
        public string subtitleNameToken;

        public Texture characterPortrait;
        public Color bodyColor;
        public float sortPosition;

        public GameObject crosshair;

        public float maxHealth;
        public float healthRegen;
        public float armor;
        public int jumpCount;

        /// <summary>
        /// Defaults for stats a subclass leaves unset; maxHealth, healthRegen, armor and jumpCount
        /// default to zero instead.
        /// </summary>
        public float damage = 12f;
        public float attackSpeed = 1f;
        public float crit = 1f;
        public float moveSpeed = 7f;
        public float acceleration = 80f;
        public float jumpPower = 15f;

        public float cameraParamsVerticalOffset;
        public float cameraParamsDepth;
    }

    // The renderer on the model's child childName, drawn with material.
    public class CustomRendererInfo
    {
        public string childName;
        public Material material;
    }
}
