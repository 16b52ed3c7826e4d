/*
 * Builds the ghoul's AI master by cloning the game's MercMonsterMaster, pointing it at the given
 * body, replacing its skill drivers with five new ones and registering it. The static master holds
 * the clone and AddSkillDriver writes to it, so Init must assign it before any driver is added.
 */
using GhoulMod.Modules;
using R2API;
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul
{
    public static class GhoulAI
    {
        public static GameObject master;

        // The AI master: the game's monster master with the ghoul's body and a driver per skill.
        public static void Init(GameObject bodyPrefab, string masterName)
        {
            // The true argument has PrefabAPI register the clone for networking.
            master = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/MercMonsterMaster"), masterName, true);
            master.GetComponent<CharacterMaster>().bodyPrefab = bodyPrefab;

            // Drops the inherited drivers so only the five below are tried.
            foreach (AISkillDriver ai in master.GetComponentsInChildren<AISkillDriver>())
            {
                Object.DestroyImmediate(ai);
            }

            // E.g. an enemy 7 units away with the special ready picks SpecialFrenzy; at 20 units
            // with nothing ready, SecondaryLunge is passed over and Chase takes it.
            AddSkillDriver("SpecialFrenzy", SkillSlot.Special, 0f, 8f);
            AddSkillDriver("UtilityBlock", SkillSlot.Utility, 0f, 10f);
            AddSkillDriver("PrimaryStab", SkillSlot.Primary, 0f, 6f);
            AddSkillDriver("SecondaryLunge", SkillSlot.Secondary, 15f, 60f);
            AddSkillDriver("Chase", SkillSlot.None, 0f, float.PositiveInfinity);

            Content.AddMasterPrefab(master);
        }

        // Drivers are tried in the order added; the skill-less one just chases.
        private static void AddSkillDriver(string customName, SkillSlot skillSlot, float minDistance, float maxDistance)
        {
            AISkillDriver driver = master.AddComponent<AISkillDriver>();
            driver.customName = customName;
            driver.skillSlot = skillSlot;
            driver.requireSkillReady = skillSlot != SkillSlot.None;
            driver.minDistance = minDistance;
            driver.maxDistance = maxDistance;
            driver.movementType = AISkillDriver.MovementType.ChaseMoveTarget;
            driver.aimType = AISkillDriver.AimType.AtCurrentEnemy;
            driver.shouldSprint = skillSlot == SkillSlot.None;
        }
    }
}
