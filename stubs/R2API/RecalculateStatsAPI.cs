// Stand-in for R2API's RecalculateStatsAPI: plug-ins add to a body's stats during RecalculateStats.
using RoR2;

namespace R2API
{
    public static class RecalculateStatsAPI
    {
        public delegate void StatHookEventHandler(CharacterBody sender, StatHookEventArgs args);

        public static event StatHookEventHandler GetStatCoefficients;

        public class StatHookEventArgs
        {
            public float armorAdd;
            public float moveSpeedReductionMultAdd;
            public float sprintSpeedAdd;
            public float damageMultAdd;
            public float healthMultAdd;
        }

        // CharacterBody.RecalculateStats asks for the sum of every subscriber's additions.
        internal static StatHookEventArgs Apply(CharacterBody body)
        {
            var args = new StatHookEventArgs();
            GetStatCoefficients?.Invoke(body, args);
            return args;
        }
    }
}
