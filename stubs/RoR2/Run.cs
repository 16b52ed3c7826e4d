// Stand-in for the game's run flow: Run, Stage, scenes, the director and its spawn cards, combat squads, the teleporter, music, difficulty, the application tick and platform activities.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    public class Run : MonoBehaviour
    {
        public static Run instance { get; private set; }

        public static event Action<Run, RunReport> onClientGameOverGlobal;

        public int stageClearCount;
        public DifficultyIndex selectedDifficulty = DifficultyIndex.Normal;
        private float runStopwatch;

        public float GetRunStopwatch() => runStopwatch;

        public void SetRunStopwatch(float t) => runStopwatch = t;

        private void OnEnable() => instance = this;

        private void OnDisable()
        {
            if (instance == this) instance = null;
        }

        private void FixedUpdate() => runStopwatch += Time.fixedDeltaTime;

        // Host side: the run ends with that ending, and the clients hear of it.
        internal void EndRun(GameEndingDef gameEnding)
        {
            onClientGameOverGlobal?.Invoke(this, new RunReport { gameEnding = gameEnding });
            Destroy(gameObject);
        }
    }

    public class RunReport
    {
        public GameEndingDef gameEnding;
    }

    public class GameEndingDef : ScriptableObject
    {
        public bool isWin;
    }

    public class Stage : MonoBehaviour
    {
        public static Stage instance { get; private set; }

        private void OnEnable() => instance = this;

        private void OnDisable()
        {
            if (instance == this) instance = null;
        }
    }

    public class SceneDef : ScriptableObject
    {
        public string cachedName;
        public string baseSceneNameOverride;

        public string baseSceneName => string.IsNullOrEmpty(baseSceneNameOverride) ? cachedName : baseSceneNameOverride;
    }

    // The game's scenes that the plug-in names, plus two ordinary stages.
    public static class SceneCatalog
    {
        private static readonly SceneDef[] sceneDefs = new[] { "golemplains", "blackbeach", "moon", "moon2", "limbo", "bazaar", "voidstage", "arena", "mysteryspace", "meridian", "voidraid" }
            .Select(n =>
            {
                SceneDef d = ScriptableObject.CreateInstance<SceneDef>();
                d.name = d.cachedName = n;
                return d;
            }).ToArray();

        public static SceneDef mostRecentSceneDef { get; internal set; }

        public static SceneDef GetSceneDefForCurrentScene() => mostRecentSceneDef;

        public static SceneDef GetSceneDefFromSceneName(string sceneName) => sceneDefs.FirstOrDefault(d => d.cachedName == sceneName);
    }

    public class SceneDirector : MonoBehaviour
    {
        /// <summary>
        /// Only the hooks run here: no interactables or monsters are placed, unlike the game's
        /// scene director.
        /// </summary>
        private void Start() => global::On.RoR2.SceneDirector.Wrap_Start(s => { })(this);
    }

    public class ClassicStageInfo : MonoBehaviour
    {
        public static ClassicStageInfo instance { get; private set; }

        public DccsPool GetMonsterDccsPool { get; set; }

        private void OnEnable() => instance = this;

        private void OnDisable()
        {
            if (instance == this) instance = null;
        }
    }

    public class DccsPool : ScriptableObject
    {
    }

    public class DirectorPlacementRule
    {
        public enum PlacementMode
        {
            Direct,
            NearestNode
        }

        public PlacementMode placementMode;
        public Transform spawnOnTarget;
        public Vector3 position;
        public float minDistance;
        public float maxDistance;
    }

    public class DirectorSpawnRequest
    {
        public SpawnCard spawnCard;
        public DirectorPlacementRule placementRule;
        public Xoroshiro128Plus rng;
        public TeamIndex? teamIndexOverride;
        public bool ignoreTeamMemberLimit;
        public Action<SpawnCard.SpawnResult> onSpawnedServer;

        public DirectorSpawnRequest(SpawnCard spawnCard, DirectorPlacementRule placementRule, Xoroshiro128Plus rng)
        {
            this.spawnCard = spawnCard;
            this.placementRule = placementRule;
            this.rng = rng;
        }
    }

    public class DirectorCore : MonoBehaviour
    {
        public enum MonsterSpawnDistance
        {
            Standard,
            Close,
            Far
        }

        public static DirectorCore instance { get; private set; }

        private readonly Xoroshiro128Plus rng = new Xoroshiro128Plus(0UL);

        private void OnEnable() => instance = this;

        private void OnDisable()
        {
            if (instance == this) instance = null;
        }

        public static void GetMonsterSpawnDistance(MonsterSpawnDistance input, out float minimumDistance, out float maximumDistance)
        {
            minimumDistance = input == MonsterSpawnDistance.Close ? 10f : input == MonsterSpawnDistance.Far ? 70f : 25f;
            maximumDistance = input == MonsterSpawnDistance.Close ? 30f : input == MonsterSpawnDistance.Far ? 120f : 60f;
        }

        // No nodes here: a non-direct placement lands on the flat ring between minDistance and maxDistance around the target.
        public GameObject TrySpawnObject(DirectorSpawnRequest directorSpawnRequest)
        {
            SpawnCard card = directorSpawnRequest.spawnCard;
            DirectorPlacementRule rule = directorSpawnRequest.placementRule;
            if (!card || rule == null) return null;
            Xoroshiro128Plus r = directorSpawnRequest.rng ?? rng;
            Vector3 position = rule.spawnOnTarget ? rule.spawnOnTarget.position : rule.position;
            if (rule.placementMode != DirectorPlacementRule.PlacementMode.Direct)
            {
                float angle = r.RangeFloat(0f, 2f * Mathf.PI), distance = r.RangeFloat(rule.minDistance, rule.maxDistance);
                position += new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * distance;
            }
            SpawnCard.SpawnResult result = card.DoSpawn(position, Quaternion.identity, directorSpawnRequest);
            if (result.success) directorSpawnRequest.onSpawnedServer?.Invoke(result);
            return result.spawnedInstance;
        }
    }

    public class SpawnCard : ScriptableObject
    {
        public struct SpawnResult
        {
            public GameObject spawnedInstance;
            public bool success;
        }

        public GameObject prefab;

        public virtual SpawnResult DoSpawn(Vector3 position, Quaternion rotation, DirectorSpawnRequest spawnRequest)
        {
            GameObject spawned = prefab ? Instantiate(prefab, position, rotation) : null;
            return new SpawnResult { spawnedInstance = spawned, success = spawned };
        }
    }

    // prefab is a master: a copy of it is made, put on the request's team, and its body placed.
    public class CharacterSpawnCard : SpawnCard
    {
        public override SpawnResult DoSpawn(Vector3 position, Quaternion rotation, DirectorSpawnRequest spawnRequest)
        {
            SpawnResult result = new SpawnResult();
            CharacterMaster master = prefab ? Instantiate(prefab).GetComponent<CharacterMaster>() : null;
            if (!master) return result;
            if (spawnRequest.teamIndexOverride.HasValue) master.teamIndex = spawnRequest.teamIndexOverride.Value;
            master.SpawnBody(position, rotation);
            result.spawnedInstance = master.gameObject;
            result.success = true;
            return result;
        }
    }

    public class CombatSquad : MonoBehaviour
    {
        private List<CharacterMaster> membersList = new List<CharacterMaster>();

        public ReadOnlyCollection<CharacterMaster> readOnlyMembersList => membersList.AsReadOnly();

        public void AddMember(CharacterMaster memberMaster)
        {
            if (memberMaster && !membersList.Contains(memberMaster)) membersList.Add(memberMaster);
        }
    }

    public class TeleporterInteraction : MonoBehaviour
    {
        public static TeleporterInteraction instance { get; private set; }

        private void OnEnable() => instance = this;

        private void OnDisable()
        {
            if (instance == this) instance = null;
        }
    }

    public class MusicTrackDef : ScriptableObject
    {
    }

    public class MusicTrackOverride : MonoBehaviour
    {
        public MusicTrackDef track;
        public int priority;
    }

    public enum DifficultyIndex
    {
        Normal,
        Hard,
        Eclipse1
    }

    public class DifficultyDef
    {
        public readonly float scalingValue;

        public DifficultyDef(float scalingValue)
        {
            this.scalingValue = scalingValue;
        }
    }

    public static class DifficultyCatalog
    {
        private static readonly DifficultyDef[] difficultyDefs =
        {
            new DifficultyDef(2f),
            new DifficultyDef(3f),
            new DifficultyDef(3.5f)
        };

        public static DifficultyDef GetDifficultyDef(DifficultyIndex difficultyIndex) =>
            difficultyIndex >= 0 && (int)difficultyIndex < difficultyDefs.Length ? difficultyDefs[(int)difficultyIndex] : null;
    }

    public static class RoR2Application
    {
        public static event Action onFixedUpdate;

        internal static void Stubs_FixedUpdate() => onFixedUpdate?.Invoke();
    }

    public static class PlatformSystems
    {
        public static readonly ActivityManager activityManager = new ActivityManager();
    }

    // Platform activities do nothing here.
    public class ActivityManager
    {
        public void TryToCompleteActivity(Assets.RoR2.Scripts.Platform.BaseActivitySelector activitySelector, bool a, bool b)
        {
        }
    }
}

namespace Assets.RoR2.Scripts.Platform
{
    public class BaseActivitySelector
    {
        public string activityAchievementID;
    }
}
