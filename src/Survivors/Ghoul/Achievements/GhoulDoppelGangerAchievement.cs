/*
 * Grants the unlock when the local player, playing this survivor, kills another body of the same
 * survivor. The client achievement turns server tracking on only while the required body is
 * current. The nested server achievement then listens to global death events and grants when the
 * victim's body index matches and the attacker is the tracked player's current body.
 */
using R2API;
using RoR2;
using RoR2.Achievements;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Achievements
{
    /// <summary>
    /// The nested server type is named here so it is created when server tracking is switched on.
    /// </summary>
    [RegisterAchievement(identifier, unlockableIdentifier, null, 3, typeof(GhoulDoppelGangerServerAchievement))]
    public class GhoulDoppelGangerAchievement : BaseAchievement
    {
        public const string identifier = "WELREREN_GHOUL_unravelAchievement";
        public const string unlockableIdentifier = "WELREREN_GHOUL_unravelAchievement";

        public override BodyIndex LookUpRequiredBodyIndex()
        {
            return BodyCatalog.FindBodyIndex("WelrerenGhoulBody");
        }

        public override void OnBodyRequirementMet()
        {
            base.OnBodyRequirementMet();
            // Tracking starts only after the base class records that the requirement is met.
            base.SetServerTracked(true);
        }

        public override void OnBodyRequirementBroken()
        {
            // Tracking stops before the base class clears the requirement, the reverse of the
            // order above.
            base.SetServerTracked(false);
            base.OnBodyRequirementBroken();
        }

        private class GhoulDoppelGangerServerAchievement : BaseServerAchievement
        {
            private BodyIndex bodyIndex;

            public override void OnInstall()
            {
                base.OnInstall();
                // The body index is looked up once at install and compared on every death.
                bodyIndex = BodyCatalog.FindBodyIndex("WelrerenGhoulBody");
                GlobalEventManager.onCharacterDeathGlobal += OnCharacterDeath;
            }

            public override void OnUninstall()
            {
                // Removing the handler matches the subscription in OnInstall, so no death events
                // reach an uninstalled tracker.
                GlobalEventManager.onCharacterDeathGlobal -= OnCharacterDeath;
                base.OnUninstall();
            }

            private void OnCharacterDeath(DamageReport damageReport)
            {
                if (damageReport.victimBody)
                {
                    // Both checks must hold: a kill of this survivor by anyone else, or by this
                    // player on another body, grants nothing.
                    if (damageReport.victimBody.bodyIndex == bodyIndex && base.IsCurrentBody(damageReport.attackerBody))
                    {
                        base.Grant();
                    }
                }
            }
        }
    }
}
