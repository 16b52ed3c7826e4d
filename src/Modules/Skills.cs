/*
 * Sets up a body prefab's skills: old GenericSkill components can be stripped, then each slot gets
 * a new GenericSkill holding its own empty SkillFamily, SkillDefs are appended to those families
 * as variants, and unlockables are matched to variants by index. SkillDefInfo carries a SkillDef's
 * fields with defaults, and CreateSkillDef copies them into a new SkillDef. Families and SkillDefs
 * are handed to Content as they are made. The calls must come in that order: the slot helpers read
 * the SkillLocator's slots, which only the SkillSlot overload of CreateGenericSkillWithSkillFamily
 * fills, and unlockables only go on variants that already exist.
 */
using System;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace GhoulMod.Modules
{
    internal static class Skills
    {
        /// <summary>
        /// Covers the prefab and all its children; DestroyImmediate removes the components at once
        /// rather than at frame end, so a lookup right after no longer finds them. The
        /// SkillLocator's slot fields are not cleared here and must be set again through
        /// CreateGenericSkillWithSkillFamily.
        /// </summary>
        public static void ClearGenericSkills(GameObject targetPrefab)
        {
            foreach (GenericSkill obj in targetPrefab.GetComponentsInChildren<GenericSkill>())
            {
                UnityEngine.Object.DestroyImmediate(obj);
            }
        }

        // Also sets the skill locator's slot; the family is named after the slot.
        public static GenericSkill CreateGenericSkillWithSkillFamily(GameObject targetPrefab, SkillSlot skillSlot)
        {
            SkillLocator skillLocator = targetPrefab.GetComponent<SkillLocator>();
            // Only the four named slots are handled; any other value, such as SkillSlot.None, adds
            // nothing and returns null. Expects a SkillLocator on the prefab.
            switch (skillSlot)
            {
                case SkillSlot.Primary:
                    return skillLocator.primary = CreateGenericSkillWithSkillFamily(targetPrefab, "Primary");
                case SkillSlot.Secondary:
                    return skillLocator.secondary = CreateGenericSkillWithSkillFamily(targetPrefab, "Secondary");
                case SkillSlot.Utility:
                    return skillLocator.utility = CreateGenericSkillWithSkillFamily(targetPrefab, "Utility");
                case SkillSlot.Special:
                    return skillLocator.special = CreateGenericSkillWithSkillFamily(targetPrefab, "Special");
            }
            return null;
        }

        // The family is named body name + familyName + "Family", e.g. WelrerenGhoulBodyMiscFamily.
        public static GenericSkill CreateGenericSkillWithSkillFamily(GameObject targetPrefab, string familyName)
        {
            GenericSkill skill = targetPrefab.AddComponent<GenericSkill>();
            skill.skillName = familyName;

            SkillFamily newFamily = ScriptableObject.CreateInstance<SkillFamily>();
            newFamily.name = targetPrefab.name + familyName + "Family";
            // Starts empty rather than null because AddSkillsToFamily reads variants.Length before
            // growing the array.
            newFamily.variants = new SkillFamily.Variant[0];

            skill._skillFamily = newFamily;

            // Each call makes and registers a new family, so two calls with the same name give two
            // families of one name.
            Content.AddSkillFamily(newFamily);
            return skill;
        }

        public static void AddSkillsToFamily(SkillFamily skillFamily, params SkillDef[] skillDefs)
        {
            foreach (SkillDef skillDef in skillDefs)
            {
                // Grows the array by one per def and writes the def into the new last place, so
                // variants keep argument order: a family with one variant given two defs ends with
                // three, the new ones at indices 1 and 2. No defs leaves the family as it was.
                Array.Resize(ref skillFamily.variants, skillFamily.variants.Length + 1);
                skillFamily.variants[skillFamily.variants.Length - 1] = new SkillFamily.Variant
                {
                    skillDef = skillDef,
                };
            }
        }

        /// <summary>
        /// Reads the family through the locator's primary slot, so that slot must first be made
        /// with the SkillSlot overload of CreateGenericSkillWithSkillFamily; the same holds for the
        /// three helpers below.
        /// </summary>
        public static void AddPrimarySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().primary.skillFamily, skillDefs);
        }

        public static void AddSecondarySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().secondary.skillFamily, skillDefs);
        }

        public static void AddUtilitySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().utility.skillFamily, skillDefs);
        }

        public static void AddSpecialSkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().special.skillFamily, skillDefs);
        }

        // The n-th unlockable gates the n-th skill of the family; null leaves it unlocked.
        public static void AddUnlockablesToFamily(SkillFamily skillFamily, params UnlockableDef[] unlockableDefs)
        {
            // Runs over the unlockables, not the variants: fewer unlockables leave later variants
            // unchanged, while more unlockables than variants run past the end of the array and
            // throw.
            for (int i = 0; i < unlockableDefs.Length; i++)
            {
                // Variant is a struct, so it is copied out, changed and written back; without the
                // write-back the change would be lost.
                SkillFamily.Variant variant = skillFamily.variants[i];
                variant.unlockableDef = unlockableDefs[i];
                skillFamily.variants[i] = variant;
            }
        }

        public static SkillDef CreateSkillDef(SkillDefInfo skillDefInfo)
        {
            return CreateSkillDef<SkillDef>(skillDefInfo);
        }

        public static T CreateSkillDef<T>(SkillDefInfo skillDefInfo) where T : SkillDef
        {
            // T lets a SkillDef subclass be built from the same info; every call creates and
            // registers a new instance.
            T skillDef = ScriptableObject.CreateInstance<T>();

            skillDef.skillName = skillDefInfo.skillName;
            // The asset name and skillName both come from skillName.
            skillDef.name = skillDefInfo.skillName;
            skillDef.skillNameToken = skillDefInfo.skillNameToken;
            skillDef.skillDescriptionToken = skillDefInfo.skillDescriptionToken;
            skillDef.icon = skillDefInfo.skillIcon;
            // The array is assigned, not copied, so the def and the info share it.
            skillDef.keywordTokens = skillDefInfo.keywordTokens;

            skillDef.activationState = skillDefInfo.activationState;
            skillDef.activationStateMachineName = skillDefInfo.activationStateMachineName;
            skillDef.interruptPriority = skillDefInfo.interruptPriority;

            skillDef.baseRechargeInterval = skillDefInfo.baseRechargeInterval;
            skillDef.baseMaxStock = skillDefInfo.baseMaxStock;
            skillDef.rechargeStock = skillDefInfo.rechargeStock;
            skillDef.requiredStock = skillDefInfo.requiredStock;
            skillDef.stockToConsume = skillDefInfo.stockToConsume;

            skillDef.resetCooldownTimerOnUse = skillDefInfo.resetCooldownTimerOnUse;
            skillDef.fullRestockOnAssign = skillDefInfo.fullRestockOnAssign;
            skillDef.dontAllowPastMaxStocks = skillDefInfo.dontAllowPastMaxStocks;
            skillDef.beginSkillCooldownOnSkillEnd = skillDefInfo.beginSkillCooldownOnSkillEnd;
            skillDef.mustKeyPress = skillDefInfo.mustKeyPress;

            skillDef.isCombatSkill = skillDefInfo.isCombatSkill;
            skillDef.canceledFromSprinting = skillDefInfo.canceledFromSprinting;
            skillDef.cancelSprintingOnActivation = skillDefInfo.cancelSprintingOnActivation;
            skillDef.forceSprintDuringState = skillDefInfo.forceSprintDuringState;

            Content.AddSkillDef(skillDef);

            return skillDef;
        }
    }

    /// <summary>
    /// Unless changed, a skill runs on the "Weapon" state machine, can be interrupted by anything,
    /// recharges in 1 second, holds and spends one stock, is a combat skill and stops sprinting
    /// when used.
    /// </summary>
    internal class SkillDefInfo
    {
        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        public string[] keywordTokens = new string[0];
        public Sprite skillIcon;

        public SerializableEntityStateType activationState;
        public string activationStateMachineName = "Weapon";
        public InterruptPriority interruptPriority = InterruptPriority.Any;

        public float baseRechargeInterval = 1f;
        public int baseMaxStock = 1;
        public int rechargeStock = 1;
        public int requiredStock = 1;
        public int stockToConsume = 1;

        public bool resetCooldownTimerOnUse = false;
        public bool fullRestockOnAssign = true;
        public bool dontAllowPastMaxStocks = false;
        public bool beginSkillCooldownOnSkillEnd = false;
        public bool mustKeyPress = false;

        public bool isCombatSkill = true;
        public bool canceledFromSprinting = false;
        public bool cancelSprintingOnActivation = true;
        public bool forceSprintDuringState = false;

        public SkillDefInfo() { }

        // A primary's form: held swings repeat as soon as the state allows, so no recharge. An agile skill does not stop sprinting.
        public SkillDefInfo(string skillName,
                            string skillNameToken,
                            string skillDescriptionToken,
                            Sprite skillIcon,
                            SerializableEntityStateType activationState,
                            string activationStateMachineName,
                            bool agile)
        {
            this.skillName = skillName;
            this.skillNameToken = skillNameToken;
            this.skillDescriptionToken = skillDescriptionToken;
            this.skillIcon = skillIcon;
            this.activationState = activationState;
            this.activationStateMachineName = activationStateMachineName;
            // agile true gives cancelSprintingOnActivation false; fields not set here keep their
            // defaults.
            cancelSprintingOnActivation = !agile;
            // Overrides the 1-second default recharge.
            baseRechargeInterval = 0f;
        }
    }
}
