/*
 * Collects everything the plug-in creates in static lists until ContentPacks copies them into its
 * content pack. The Add methods append prefabs, skill data, state types and items made elsewhere.
 * CreateSurvivor and the CreateAndAdd methods build a def and register it, and the CreateAndAdd
 * methods also return it to the caller. Nothing removes entries or checks for duplicates, so each
 * call adds one entry, and anything added after the pack has loaded its static content isn't in
 * that pack.
 */
using System;
using System.Collections.Generic;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace GhoulMod.Modules
{
    // The plug-in's content, handed to the game by ContentPacks.
    internal static class Content
    {
        /// <summary>
        /// Filled by CharacterBase's body step.
        /// </summary>
        internal static List<GameObject> bodyPrefabs = new List<GameObject>();
        internal static List<GameObject> masterPrefabs = new List<GameObject>();
        internal static List<GameObject> projectilePrefabs = new List<GameObject>();
        internal static List<EffectDef> effectDefs = new List<EffectDef>();
        internal static List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
        internal static List<UnlockableDef> unlockableDefs = new List<UnlockableDef>();
        internal static List<SkillDef> skillDefs = new List<SkillDef>();
        internal static List<SkillFamily> skillFamilies = new List<SkillFamily>();
        internal static List<Type> entityStates = new List<Type>();
        internal static List<BuffDef> buffDefs = new List<BuffDef>();
        internal static List<ItemDef> itemDefs = new List<ItemDef>();
        internal static List<NetworkSoundEventDef> networkSoundEventDefs = new List<NetworkSoundEventDef>();

        internal static void AddCharacterBodyPrefab(GameObject bodyPrefab) => bodyPrefabs.Add(bodyPrefab);

        internal static void AddMasterPrefab(GameObject masterPrefab) => masterPrefabs.Add(masterPrefab);

        internal static void AddProjectilePrefab(GameObject projectilePrefab) => projectilePrefabs.Add(projectilePrefab);

        internal static void AddSkillDef(SkillDef skillDef) => skillDefs.Add(skillDef);

        internal static void AddSkillFamily(SkillFamily skillFamily) => skillFamilies.Add(skillFamily);

        internal static void AddEntityState(Type entityState) => entityStates.Add(entityState);

        internal static void AddItemDef(ItemDef itemDef) => itemDefs.Add(itemDef);

        /// <summary>
        /// The tokens share one prefix: for example, the prefix "X_" gives X_NAME, X_DESCRIPTION,
        /// X_OUTRO_FLAVOR and X_OUTRO_FAILURE.
        /// </summary>
        internal static void CreateSurvivor(GameObject bodyPrefab, GameObject displayPrefab, Color charColor, string tokenPrefix, UnlockableDef unlockableDef, float sortPosition)
        {
            SurvivorDef survivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            survivorDef.bodyPrefab = bodyPrefab;
            survivorDef.displayPrefab = displayPrefab;
            survivorDef.primaryColor = charColor;

            // Example: a body named WelrerenGhoulBody gives WelrerenGhoul. Replace removes every
            // occurrence of Body, not just a trailing one.
            survivorDef.cachedName = bodyPrefab.name.Replace("Body", "");
            survivorDef.displayNameToken = tokenPrefix + "NAME";
            survivorDef.descriptionToken = tokenPrefix + "DESCRIPTION";
            survivorDef.outroFlavorToken = tokenPrefix + "OUTRO_FLAVOR";
            survivorDef.mainEndingEscapeFailureFlavorToken = tokenPrefix + "OUTRO_FAILURE";

            survivorDef.desiredSortPosition = sortPosition;
            survivorDef.unlockableDef = unlockableDef;

            survivorDefs.Add(survivorDef);
        }

        internal static UnlockableDef CreateAndAddUnlockableDef(string identifier, string nameToken, Sprite achievementIcon)
        {
            UnlockableDef unlockableDef = ScriptableObject.CreateInstance<UnlockableDef>();
            // The identifier becomes the def's cachedName.
            unlockableDef.cachedName = identifier;
            unlockableDef.nameToken = nameToken;
            unlockableDef.achievementIcon = achievementIcon;

            unlockableDefs.Add(unlockableDef);
            return unlockableDef;
        }

        internal static BuffDef CreateAndAddBuff(string buffName, Sprite buffIcon, Color buffColor, bool canStack, bool isDebuff)
        {
            BuffDef buffDef = ScriptableObject.CreateInstance<BuffDef>();
            buffDef.name = buffName;
            buffDef.buffColor = buffColor;
            buffDef.canStack = canStack;
            buffDef.isDebuff = isDebuff;
            buffDef.iconSprite = buffIcon;

            buffDefs.Add(buffDef);
            return buffDef;
        }

        internal static EffectDef CreateAndAddEffectDef(GameObject effectPrefab)
        {
            // The effect def wraps the prefab directly, unlike the other defs here, which are
            // created as ScriptableObject instances.
            EffectDef effectDef = new EffectDef(effectPrefab);
            effectDefs.Add(effectDef);
            return effectDef;
        }

        internal static NetworkSoundEventDef CreateAndAddNetworkSoundEventDef(string eventName)
        {
            NetworkSoundEventDef networkSoundEventDef = ScriptableObject.CreateInstance<NetworkSoundEventDef>();
            // Only the event name is set on the new def.
            networkSoundEventDef.eventName = eventName;

            networkSoundEventDefs.Add(networkSoundEventDef);
            return networkSoundEventDef;
        }
    }
}
