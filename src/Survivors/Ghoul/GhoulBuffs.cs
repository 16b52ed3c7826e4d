/*
 * Creates and registers the Ghoul's buffs through Content.CreateAndAddBuff; the static fields stay
 * null until Init runs. Three of them reuse the HiddenInvincibility buff's icon sprite, feralAffix
 * gets no icon, and only preyDebuff passes true as its last argument.
 */
using UnityEngine;
using RoR2;
using GhoulMod.Modules;

namespace GhoulMod.Survivors.Ghoul
{
    public static class GhoulBuffs
    {
        public static BuffDef blockBuff;
        public static BuffDef hungerBuff;
        public static BuffDef preyDebuff;

        //affixes
        public static BuffDef feralAffix;

        public static void Init(AssetBundle assetBundle)
        {
            blockBuff = Content.CreateAndAddBuff("GhoulBlockBuff", LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility").iconSprite, Color.white, false, false);
            hungerBuff = Content.CreateAndAddBuff("GhoulHungerBuff", LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility").iconSprite, Color.white, false, false);
            preyDebuff = Content.CreateAndAddBuff("GhoulPreyDebuff", LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility").iconSprite, Color.white, false, true);

            feralAffix = Content.CreateAndAddBuff("GhoulAffixFeral", null, Color.white, false, false);
        }
    }
}
