/*
 * Grants a Ghoul achievement when Mithrix's pre-encounter state begins no later than 60 seconds
 * after the last arrival on the moon2 scene. While the body requirement holds, two hooks are
 * installed. The SceneDirector.Start hook records a deadline on moon arrival, and the
 * PreEncounter.OnEnter hook compares the run stopwatch against that deadline.
 */
using RoR2;
using RoR2.Achievements;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.Achievements
{
    [RegisterAchievement(identifier, unlockableIdentifier, null, 3, null)]
    public class GhoulSpeedrunAchievement : BaseAchievement
    {
        public const string identifier = "WELREREN_GHOUL_speedrunAchievement";
        public const string unlockableIdentifier = "WELREREN_GHOUL_speedrunAchievement";

        /// <summary>
        /// Deadline in run-stopwatch seconds; it is set on each moon arrival and stays 0 until
        /// then.
        /// </summary>
        private float thresholdTime;

        
        /// <summary>
        /// Returns run time minus the deadline, with run time taken as 0 when no run exists; a
        /// value of zero or less means the deadline has not passed.
        /// </summary>
        private float timer
        {
            get
            {
                float runTime = 0f;
                if (Run.instance)
                {
                    runTime = Run.instance.GetRunStopwatch() ;
                }
                return runTime - thresholdTime;
            }
        }

        /// <summary>
        /// Example: arriving at the moon at 1500 s sets the deadline to 1560 s, and a pre-encounter
        /// at 1540 s gives a timer of -20, so the check passes.
        /// </summary>
        private bool passed => timer <= 0f;

        public override BodyIndex LookUpRequiredBodyIndex()
        {
            return BodyCatalog.FindBodyIndex("WelrerenGhoulBody");
        }

        // scene def of the moon stage
        private RoR2.SceneDef requiredSceneDef = SceneCatalog.GetSceneDefFromSceneName("moon2");
        // I'll add approximately how many seconds for pre-Mithrix dialogue to play
        private float addedTime = 60f;

        // returns true when player arrives to the moon where Mithrix's is
        private bool CheckMoonScene()
        {
            bool isMoonScene = false;

            // Compares SceneDef references, so this matches only the exact catalog entry looked up
            // for moon2.
            if (SceneCatalog.mostRecentSceneDef == requiredSceneDef)
            {
                isMoonScene = true;
            }

            return isMoonScene;
        }

        private void OnReachedState(On.RoR2.SceneDirector.orig_Start orig, SceneDirector self)
        {
            if (CheckMoonScene())
            {
                // Each SceneDirector start on the moon resets the deadline from the current run
                // time.
                thresholdTime = Run.instance.GetRunStopwatch() + addedTime;
            }

            orig(self);
        }


        public override void OnBodyRequirementMet()
        {
            // Both hooks are game-wide and stay installed only while the body requirement holds.
            On.EntityStates.Missions.BrotherEncounter.PreEncounter.OnEnter += PreEncounter_OnEnter;
            On.RoR2.SceneDirector.Start += OnReachedState;
        }

        public override void OnBodyRequirementBroken()
        {
            On.EntityStates.Missions.BrotherEncounter.PreEncounter.OnEnter -= PreEncounter_OnEnter;
            On.RoR2.SceneDirector.Start -= OnReachedState;
        }


        private void PreEncounter_OnEnter(On.EntityStates.Missions.BrotherEncounter.PreEncounter.orig_OnEnter orig, EntityStates.Missions.BrotherEncounter.PreEncounter self)
        {
            if (passed) // wait for dialogue to begin before granting achievement
            {
                base.Grant();
            }

            orig(self);
        }
    }
}
