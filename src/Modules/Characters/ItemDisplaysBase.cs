/*
 * Base for a character's item display setup. SetItemDisplays creates a fresh rule set, lets the
 * subclass fill a list of key-asset rule groups, and assigns the result to the given model,
 * replacing any rule set the model had.
 */
using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace GhoulMod.Modules.Characters
{
    public abstract class ItemDisplaysBase
    {
        // Builds the rule set from SetItemDisplayRules and puts it on the model.
        public void SetItemDisplays(CharacterModel targetCharacterModel)
        {
            ItemDisplayRuleSet itemDisplayRuleSet = ScriptableObject.CreateInstance<ItemDisplayRuleSet>();

            List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules = new List<ItemDisplayRuleSet.KeyAssetRuleGroup>();
            SetItemDisplayRules(itemDisplayRules);
            itemDisplayRuleSet.keyAssetRuleGroups = itemDisplayRules.ToArray();

            targetCharacterModel.itemDisplayRuleSet = itemDisplayRuleSet;
        }

        protected abstract void SetItemDisplayRules(List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules);
    }
}
