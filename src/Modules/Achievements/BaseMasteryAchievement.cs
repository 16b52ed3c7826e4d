/*
 * Base for achievements that are earned by winning a run. The handler for the client game-over
 * event is attached only between OnBodyRequirementMet and OnBodyRequirementBroken, so only runs
 * played as the required body are checked. It grants the achievement when the run ended in a win
 * on a difficulty whose scaling value reaches the subclass's threshold.
 */
using RoR2;
using RoR2.Achievements;

namespace GhoulMod.Modules.Achievements
{
    // Granted when a run is won as RequiredCharacterBody on a difficulty of at least RequiredDifficultyCoefficient.
    public abstract class BaseMasteryAchievement : BaseAchievement
    {
        public abstract string RequiredCharacterBody { get; }

        public abstract float RequiredDifficultyCoefficient { get; }

        /// <summary>
        /// Subclasses give a body name, which is resolved through the body catalog.
        /// </summary>
        public override BodyIndex LookUpRequiredBodyIndex()
        {
            return BodyCatalog.FindBodyIndex(RequiredCharacterBody);
        }

        public override void OnBodyRequirementMet()
        {
            base.OnBodyRequirementMet();
            Run.onClientGameOverGlobal += OnClientGameOverGlobal;
        }

        public override void OnBodyRequirementBroken()
        {
            // The handler is removed before the base call, mirroring the order used when it is
            // attached.
            Run.onClientGameOverGlobal -= OnClientGameOverGlobal;
            base.OnBodyRequirementBroken();
        }

        private void OnClientGameOverGlobal(Run run, RunReport runReport)
        {
            // Returns early when there is no ending or the ending is a loss.
            if (!runReport.gameEnding || !runReport.gameEnding.isWin)
                return;

            DifficultyDef difficultyDef = DifficultyCatalog.GetDifficultyDef(run.selectedDifficulty);
            // Example: a required coefficient of 3 grants on a difficulty whose scalingValue is 3
            // or more. A null def grants nothing.
            if (difficultyDef != null && difficultyDef.scalingValue >= RequiredDifficultyCoefficient)
            {
                Grant();
            }
        }
    }
}
