/*
 * Unlocks grand mastery through the shared mastery base class by naming this survivor's body and a
 * required difficulty coefficient of 3.5, the two values the base class checks.
 */
using GhoulMod.Modules.Achievements;
using GhoulMod.Modules;
using RoR2;

namespace GhoulMod.Survivors.Ghoul.Achievements
{
    [RegisterAchievement(identifier, unlockableIdentifier, null, 10, null)]
    public class GhoulGrandmasteryAchievement : BaseMasteryAchievement
    {
        public const string identifier = "WELREREN_GHOUL_grandMasteryAchievement";
        public const string unlockableIdentifier = "WELREREN_GHOUL_grandMasteryUnlockable";

        public override string RequiredCharacterBody
        {
            get => GhoulSurvivor.instance.bodyName;
        }
        public override float RequiredDifficultyCoefficient
        {
            // 3.5 is the difficulty coefficient this unlock requires.
            get => 3.5f;
        }
    }
}
