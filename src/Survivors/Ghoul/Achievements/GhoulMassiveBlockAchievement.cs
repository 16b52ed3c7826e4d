/*
 * Unlocks an achievement for the Ghoul body once the GhoulWeaponComponent's blockedDamage reaches
 * 1000 and the Ghoul is hit while it has the block buff. The outer class turns server tracking on
 * and off with the body requirement. The server tracker hooks HealthComponent.TakeDamage for the
 * whole game, checks each hit before passing it to the original method, and removes the hook on
 * uninstall.
 */
using RoR2;
using RoR2.Achievements;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Achievements
{
    [RegisterAchievement(identifier, unlockableIdentifier, null, 3, typeof(GhoulMassiveBlockServerAchievement))]
    public class GhoulMassiveBlockAchievement : BaseAchievement
    {
        public const string identifier = "WELREREN_GHOUL_massiveBlockAchievement";
        public const string unlockableIdentifier = "WELREREN_GHOUL_massiveBlockAchievement";

        /// <summary>
        /// Threshold compared against GhoulWeaponComponent.blockedDamage.
        /// </summary>
        private static readonly float requirement = 1000f;

        public override BodyIndex LookUpRequiredBodyIndex()
        {
            return BodyCatalog.FindBodyIndex("WelrerenGhoulBody");
        }

        public override void OnBodyRequirementMet()
        {
            base.OnBodyRequirementMet();
            base.SetServerTracked(true);
        }

        public override void OnBodyRequirementBroken()
        {
            base.SetServerTracked(false);
            base.OnBodyRequirementBroken();
        }

        public override void TryToCompleteActivity()
        {
            // Only the first local user completes the platform activity, and only once shouldGrant
            // is set.
            if (base.localUser.id == LocalUserManager.GetFirstLocalUser().id && this.shouldGrant)
            {

                Assets.RoR2.Scripts.Platform.BaseActivitySelector baseActivitySelector = new Assets.RoR2.Scripts.Platform.BaseActivitySelector();
                baseActivitySelector.activityAchievementID = identifier;

                PlatformSystems.activityManager.TryToCompleteActivity(baseActivitySelector, true, true);
            }
        }


        private class GhoulMassiveBlockServerAchievement : BaseServerAchievement
        {
            public override void OnInstall()
            {
                base.OnInstall();

                // This hook wraps every TakeDamage call on every entity, so the handler runs for
                // all hits in the game.
                On.RoR2.HealthComponent.TakeDamage += HealthComponent_TakeDamage;
            }

            private void HealthComponent_TakeDamage(On.RoR2.HealthComponent.orig_TakeDamage orig, HealthComponent self, DamageInfo damageInfo)
            {
                if (self.GetComponent<CharacterBody>())
                {
                    // Only hits on the tracked player's current body are considered.
                    if (base.IsCurrentBody(self.gameObject))
                    {
                        if (self.GetComponent<CharacterBody>().HasBuff(GhoulBuffs.blockBuff))
                        {
                            if (!self.GetComponent<Components.GhoulWeaponComponent>()) return;
                            // The value is read before orig runs, so it reflects blocked damage
                            // from before this hit is processed.
                            if (requirement <= self.GetComponent<Components.GhoulWeaponComponent>().blockedDamage)
                            {

                                    base.Grant();
                                    base.ServerTryToCompleteActivity();
                                
                            }
                        }
                    }
                }
                // Hands the hit to the original TakeDamage after the check.
                orig(self, damageInfo);
            }

            public override void OnUninstall()
            {
                // Removing the hook stops the handler from running for every hit after tracking
                // ends.
                On.RoR2.HealthComponent.TakeDamage -= HealthComponent_TakeDamage;
                base.OnUninstall();
            }
        }
    }
}
