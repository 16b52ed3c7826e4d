/*
 * Base item behaviour for a mutation: enabling it swaps in replacement skills and toggles model
 * parts, and disabling it reverts them. Awake starts the component disabled, so OnEnable, which
 * calls the virtual Behaviour, runs only once it is enabled. OnDisable calls DisableBehaviour
 * unless the body is gone. Subclasses set mutationName, which forms the pickup sound event that
 * FixedUpdate plays once at stack one. The skill helpers set and unset Replacement-priority
 * overrides with each skill's own GameObject as the source, so a reset must pass the same skill
 * def that the override used.
 */
using UnityEngine;
using R2API;
using RoR2;
using RoR2.Skills;
using R2API.Utils;
using UnityEngine.AddressableAssets;
using System.Runtime.CompilerServices;
using GhoulMod.Survivors.Ghoul.Components;
using R2API.ContentManagement;

namespace GhoulMod.Survivors.Ghoul.Items
{
    public class BaseMutationItem : CharacterBody.ItemBehavior
    {
        public string mutationName;
        public void MutationOverride(GenericSkill family, SkillDef skillReplacement)
        {
            family.SetSkillOverride(family.gameObject, skillReplacement, GenericSkill.SkillOverridePriority.Replacement);
        }

        public void MutationOverride(GenericSkill family, SkillDef skillReplacement, GenericSkill family2, SkillDef skillReplacement2)
        {
            family.SetSkillOverride(family.gameObject, skillReplacement, GenericSkill.SkillOverridePriority.Replacement);
            family2.SetSkillOverride(family2.gameObject, skillReplacement2, GenericSkill.SkillOverridePriority.Replacement);
        }

        public void ResetSkills(GenericSkill family, SkillDef skillReplacement)
        {
            family.UnsetSkillOverride(family.gameObject, skillReplacement, GenericSkill.SkillOverridePriority.Replacement);
        }

        public void ResetSkills(GenericSkill family, SkillDef skillReplacement, GenericSkill family2, SkillDef skillReplacement2)
        {
            family.UnsetSkillOverride(family.gameObject, skillReplacement, GenericSkill.SkillOverridePriority.Replacement);
            family2.UnsetSkillOverride(family2.gameObject, skillReplacement2, GenericSkill.SkillOverridePriority.Replacement);
        }

        [Tooltip("Use to enable/disable a ChildLocator Transform")]
        public void OverrideModel(string modelReplacement, bool enable)
        {
            // Does nothing when the model has no ChildLocator; parts are found by their
            // ChildLocator name, not by hierarchy path.
            if (body.modelLocator && body.modelLocator.modelTransform.GetComponent<ChildLocator>())
            {
                if (body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelReplacement))
                {
                    if (!body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelReplacement).gameObject)
                    {
                        Log.Warning("The childpair has a null object, aborting");
                        return;
                    }
                    (body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelReplacement)).gameObject.SetActive(enable);
                }
                else
                {
                    Log.Warning("The childpair you are searching for does not exist! make sure to recheck the name");
                }
            }
        }

        [Tooltip("Use to enable one ChildLocator Transform and disable another")]
        public void OverrideModel(string modelToReplace, string modelReplacement)
        {
            if (body.modelLocator && body.modelLocator.modelTransform.GetComponent<ChildLocator>())
            {
                // Both names must resolve before anything changes, so a missing name leaves both
                // parts as they were.
                if (body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelToReplace) && body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelReplacement))
                {
                    (body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelReplacement)).gameObject.SetActive(true);
                    // DisableOnStart is removed from the part being shown so it cannot switch that
                    // part back off when it starts.
                    if ((body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelReplacement).GetComponent<DisableOnStart>()))
                    {
                        GameObject.Destroy((body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelReplacement).GetComponent<DisableOnStart>()));
                    }
                    (body.modelLocator.modelTransform.GetComponent<ChildLocator>().FindChild(modelToReplace)).gameObject.SetActive(false);
                }
                else
                {
                    Log.Warning("One or more childpairs you are searching for do not exist! make sure to recheck the names");
                }
            }
            Log.Debug("Model overriden");
        }

        /// <summary>
        /// Set after the first play so the sound fires once per component, even though stack stays
        /// at 1 on every fixed step.
        /// </summary>
        private bool hasPlayedSfx = false;
        private void PlaySound()
        {
            // Plays only while stack equals 1, so a component that starts at stack 3 stays silent
            // until the stack drops to 1.
            if(stack == 1 && !hasPlayedSfx)
            {
                hasPlayedSfx = true;
                Util.PlaySound("Play_Ghoul_Mutation_" + mutationName + "_Picked_Up", gameObject);
            }
        }

        public virtual void Behaviour() { }
        public virtual void DisableBehaviour() { }
        private void Awake()
        {
            enabled = false;
        }

        private void OnEnable()
        {
            Behaviour();
        }

        private void FixedUpdate()
        {
            PlaySound();
        }
        private void OnDisable()
        {
            // If the body is gone the revert is skipped, because the subclasses' DisableBehaviour
            // reads body.skillLocator and body.modelLocator.
            if (!body)
            {
                return;
            }
            DisableBehaviour();
        }
    }
}
