/*
 * Creates the Ghoul's unlockable definitions through Modules.Content.CreateAndAddUnlockableDef,
 * pairing each with an achievement name token and an icon from the survivor's asset bundle. Every
 * field starts null, and Init assigns six of them; Init leaves characterUnlockableDef null. Init
 * must run after CharacterBase<GhoulSurvivor>.instance and its assetBundle exist, since each call
 * reads them.
 */
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul
{
    public static class GhoulUnlockables
    {
        public static UnlockableDef characterUnlockableDef = null;

        // Mastery Skin
        public static UnlockableDef masterySkinUnlockableDef = null;
        // Grandmastery Skin
        public static UnlockableDef grandMasterySkinUnlockableDef = null;
        public static UnlockableDef doppelgangerUnlockableDef = null;

        // Feeding Frenzy
        public static UnlockableDef frenzyKillUnlockableDef = null;
        // Retaliate fat stacks
        public static UnlockableDef massiveBlockUnlockableDef = null;
        public static UnlockableDef speedrunUnlockableDef = null;
        /// <summary>
        /// The identifiers passed to GetAchievementNameToken match those GhoulTokens registers text
        /// for, so a name token exists for each.
        /// </summary>
        public static void Init()
        {
            // Mastery and grand mastery use separate names ending in Unlockable, while the later
            // four reuse the achievement identifier itself as the unlockable name.
            masterySkinUnlockableDef = Modules.Content.CreateAndAddUnlockableDef(
                GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_masteryUnlockable",
                Modules.Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_masteryAchievement"),
                Modules.Characters.CharacterBase<GhoulSurvivor>.instance.assetBundle.LoadAsset<Sprite>("texMasteryAchievement"));

            grandMasterySkinUnlockableDef = Modules.Content.CreateAndAddUnlockableDef(
                GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_grandMasteryUnlockable",
                Modules.Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_grandMasteryAchievement"),
                Modules.Characters.CharacterBase<GhoulSurvivor>.instance.assetBundle.LoadAsset<Sprite>("texGrandMasteryAchievement"));

            doppelgangerUnlockableDef = Modules.Content.CreateAndAddUnlockableDef(
                GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_unravelAchievement",
                Modules.Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_unravelAchievement"),
                Modules.Characters.CharacterBase<GhoulSurvivor>.instance.assetBundle.LoadAsset<Sprite>("texCannibalSkin"));

            frenzyKillUnlockableDef = Modules.Content.CreateAndAddUnlockableDef(
                GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_frenzyKillAchievement",
                Modules.Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_frenzyKillAchievement"),
                Modules.Characters.CharacterBase<GhoulSurvivor>.instance.assetBundle.LoadAsset<Sprite>("texTantalizeIcon"));

            massiveBlockUnlockableDef = Modules.Content.CreateAndAddUnlockableDef(
                GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_massiveBlockAchievement",
                Modules.Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_massiveBlockAchievement"),
                Modules.Characters.CharacterBase<GhoulSurvivor>.instance.assetBundle.LoadAsset<Sprite>("texRetaliateIcon"));

            // Uses the same texMasteryAchievement sprite as the mastery unlockable.
            speedrunUnlockableDef = Modules.Content.CreateAndAddUnlockableDef(
                GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_speedrunAchievement",
                Modules.Tokens.GetAchievementNameToken(GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_speedrunAchievement"),
                Modules.Characters.CharacterBase<GhoulSurvivor>.instance.assetBundle.LoadAsset<Sprite>("texMasteryAchievement"));
        }
    }
}
