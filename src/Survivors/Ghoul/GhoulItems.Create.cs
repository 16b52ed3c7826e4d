/*
 * Creates the mutation items as ItemDefs and hands each to Content; prefix, mutationTier and
 * bundle are GhoulItems members that must be set before CreateItems runs. For "SLAM_ITEM" the name
 * is prefix + "SLAM_ITEM" and the name token adds "_NAME", while pickup and description share the
 * "_DESCRIPTION" token, and every item gets the same icon.
 */
using GhoulMod.Modules;
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul
{
    public partial class GhoulItems
    {
        // The mutation items, in mutationTier.
        private static void CreateItems()
        {
            testItemDef = CreateItem("TEST_ITEM");
            defaultEnragedItemDef = CreateItem("DEFAULT_ENRAGED_ITEM");
            slamItemDef = CreateItem("SLAM_ITEM");
            thirdEyeItemDef = CreateItem("THIRD_EYE_ITEM");
            overlordItemDef = CreateItem("ONE_EYE_KING_ITEM");
            vultureBoneItemDef = CreateItem("VULTURE_ITEM");
        }

        private static ItemDef CreateItem(string token)
        {
            ItemDef itemDef = ScriptableObject.CreateInstance<ItemDef>();
            itemDef.name = prefix + token;
            itemDef.nameToken = prefix + token + "_NAME";
            itemDef.pickupToken = prefix + token + "_DESCRIPTION";
            itemDef.descriptionToken = prefix + token + "_DESCRIPTION";
            itemDef._itemTierDef = mutationTier;
            itemDef.pickupIconSprite = bundle.LoadAsset<Sprite>("texMutationIcon");

            Content.AddItemDef(itemDef);
            return itemDef;
        }
    }
}
