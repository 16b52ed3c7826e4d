/*
 * Fixed numbers for the Ghoul's skills: fourteen are named as damage coefficients and one is a
 * grapple range.
 */
namespace GhoulMod.Survivors.Ghoul
{
    /// <summary>
    /// Holds only const members, so every value is fixed when the code is built and cannot change
    /// at runtime.
    /// </summary>
    public static class GhoulStaticValues
    {
        public const float tentacleDamageCoefficient = 2.6f;

        public const float tentacleSweepDamageCoefficient = 3.6f;

        /// <summary>
        /// The only value here that is not named as a damage coefficient.
        /// </summary>
        public const float grappleRange = 58f;

        public const float grabChompDamageCoefficient = 5f;

        public const float grappleAttackDamageCoefficient = 1.2f;

        public const float altGrappleDamageCoefficient = 2f;

        public const float altGrappleSlamDamageCoefficient = 6f;

        public const float blockCounterDamageCoefficient = 4f;

        public const float spinWeakDamageCoefficient = 3.4f;

        public const float spinDamageCoefficient = 4f;

        /// <summary>
        /// The largest coefficient in this set, above slam-style alternatives such as
        /// altGrappleSlam at 6.
        /// </summary>
        public const float slamDamageCoefficient = 12f;

        public const float feedingDamageCoefficient = 6.25f;

        public const float hungryStabDamageCoefficient = 1.8f;

        public const float bingeDamageCoefficient = 2.8f;

        public const float impSpikeDamageCoefficient = 2.5f;
    }
}
