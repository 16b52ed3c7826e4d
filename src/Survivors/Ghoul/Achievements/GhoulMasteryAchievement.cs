/*
 * Declares the Ghoul mastery achievement, giving BaseMasteryAchievement the body name and the
 * difficulty coefficient it needs.
 */
using GhoulMod.Modules.Achievements;
using GhoulMod.Modules.Characters;
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Achievements
{
    /// <summary>
    /// No server tracker type is registered, so this achievement has no server-side tracker.
    /// </summary>
    [RegisterAchievement(identifier, unlockableIdentifier, null, 10, null)]
    public class GhoulMasteryAchievement : BaseMasteryAchievement
    {
        public const string identifier = "WELREREN_GHOUL_masteryAchievement";
        /// <summary>
        /// Unlike the other Ghoul achievements, the unlockable identifier differs from the
        /// achievement identifier.
        /// </summary>
        public const string unlockableIdentifier = "WELREREN_GHOUL_masteryUnlockable";

        /// <summary>
        /// Read from the GhoulSurvivor singleton, so that instance must exist whenever this
        /// property is read.
        /// </summary>
        public override string RequiredCharacterBody => CharacterBase<GhoulSurvivor>.instance.bodyName;

        public override float RequiredDifficultyCoefficient => 3f;
    }
}
