/*
 * Unlocks an achievement for the Ghoul body when six kills from the special skill land inside an
 * 11-second window while the Ghoul is not enraged. The outer class turns on server tracking while
 * the Ghoul body requirement holds and turns it off when it breaks. The nested server tracker
 * counts kills from global death events and runs a countdown on every fixed update. On success it
 * grants the achievement and asks for the platform activity to be completed, which the outer class
 * does only for the first local user.
 */
using RoR2;
using RoR2.Achievements;
using System.Linq;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Achievements
{
    [RegisterAchievement(identifier, unlockableIdentifier, null, 3, typeof(GhoulKillFrenzyServerAchievement))]
    public class GhoulKillFrenzyAchievement : BaseAchievement
    {
        /// <summary>
        /// The achievement and its unlockable share one identifier string, and the same identifier
        /// is passed as the platform activity ID below.
        /// </summary>
        public const string identifier = "WELREREN_GHOUL_frenzyKillAchievement";
        public const string unlockableIdentifier = "WELREREN_GHOUL_frenzyKillAchievement";

        /// <summary>
        /// Number of qualifying kills needed inside one window.
        /// </summary>
        private static readonly int requirement = 6;

        public override BodyIndex LookUpRequiredBodyIndex()
        {
            return BodyCatalog.FindBodyIndex("WelrerenGhoulBody");
        }

        public override void OnBodyRequirementMet()
        {
            // Base setup runs before server tracking is switched on; OnBodyRequirementBroken tears
            // down in the reverse order.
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

        
 // serverside achievement tracker
        private class GhoulKillFrenzyServerAchievement : BaseServerAchievement
        {
            /// <summary>
            /// Seconds left in the current kill window; zero or less means no window is open.
            /// </summary>
            private float stopwatch = 0f;

            /// <summary>
            /// Qualifying kills counted in the current window; cleared on each fixed tick while no
            /// window is open.
            /// </summary>
            private int killCount;

            public override void OnInstall()
            {
                base.OnInstall();

                // Both handlers stay subscribed until OnUninstall removes them.
                RoR2Application.onFixedUpdate += OnFixedUpdate;
                GlobalEventManager.onCharacterDeathGlobal += OnCharacterDeath;
            }

            public override void OnUninstall()
            {
                GlobalEventManager.onCharacterDeathGlobal -= OnCharacterDeath;
                RoR2Application.onFixedUpdate -= OnFixedUpdate;

                base.OnUninstall();
            }

            private void OnFixedUpdate()
            {
                // Counts the window down by one physics step per tick; once it runs out, the count
                // resets on the next tick.
                if (stopwatch > 0f)
                {
                    stopwatch -= Time.fixedDeltaTime;
                }
                else
                {
                    killCount = 0;
                }
            }



            private void OnCharacterDeath(DamageReport damageReport)
            {
                // Only kills credited to the tracked player's current body are counted.
                if (damageReport.attackerBody && base.IsCurrentBody(damageReport.attackerBody))
                {

                    // only count kills from the special skill
                    if (damageReport.damageInfo.damageType.damageSource != DamageSource.Special) return;
                    // Kills are skipped when the body has no GhoulWeaponComponent or when it
                    // reports isEnraged.
                    if (!damageReport.attackerBody.gameObject.GetComponent<Components.GhoulWeaponComponent>() || 
                        damageReport.attackerBody.gameObject.GetComponent<Components.GhoulWeaponComponent>().isEnraged) return;

                    // Only the first qualifying kill after a window lapses opens a new one; later
                    // kills do not extend it.
                    if (stopwatch <= 0f) // start stopwatch
                    {
                        stopwatch = 11f;
                    }

 
                    killCount += 1;
                    // Example: kills at 0, 2, 4, 6, 8 and 10 seconds give a count of 6 with about
                    // 1 second left, so the grant fires. If the sixth kill comes at 11.5 seconds,
                    // the window has already closed and the count was reset, so that kill starts a
                    // fresh window with a count of 1.
                    if (requirement <= killCount && stopwatch > 0f)
                    {
                        base.Grant();
                        // Grants on the server, then asks for the platform activity to be
                        // completed.
                        base.ServerTryToCompleteActivity();
                    }

                    
                }
            }
        }
    }
}
