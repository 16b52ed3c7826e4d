// Stand-in for what the game itself drives: users, runs, stages, player masters, the teleporter, the HUD and character select. Used by example/ and tests only.
using System;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Stubs
{
    public static partial class Host
    {
        private static GameObject stageRoot;

        // A local user with a fresh profile; the achievements it lacks are installed. Call after loading plug-ins and collecting content.
        public static LocalUser AddLocalUser(string name = "Player") => LocalUserManager.AddUser(name);

        public static RoR2.Run StartRun(DifficultyIndex difficulty = DifficultyIndex.Normal)
        {
            if (RoR2.Run.instance) UnityEngine.Object.Destroy(RoR2.Run.instance.gameObject);
            RoR2.Run run = new GameObject("Run").AddComponent<RoR2.Run>();
            run.selectedDifficulty = difficulty;
            return run;
        }

        // Ends the current run, won or lost.
        public static void EndRun(bool win)
        {
            GameEndingDef ending = ScriptableObject.CreateInstance<GameEndingDef>();
            ending.name = win ? "MainEnding" : "StandardLoss";
            ending.isWin = win;
            RoR2.Run.instance.EndRun(ending);
        }

        // Enters a scene of the catalog: the previous stage (and what was placed on it) goes, counting as cleared.
        public static Stage StartStage(string sceneName)
        {
            SceneDef scene = SceneCatalog.GetSceneDefFromSceneName(sceneName) ?? throw new ArgumentException("No scene named " + sceneName);
            if (stageRoot)
            {
                UnityEngine.Object.Destroy(stageRoot);
                if (RoR2.Run.instance) RoR2.Run.instance.stageClearCount++;
            }
            SceneCatalog.mostRecentSceneDef = scene;
            stageRoot = new GameObject("Stage " + sceneName);
            Stage stage = stageRoot.AddComponent<Stage>();
            stageRoot.AddComponent<ClassicStageInfo>();
            stageRoot.AddComponent<DirectorCore>();
            stageRoot.AddComponent<SceneDirector>();
            // The stage's ground: its top is y = 0.
            PlaceWorldBox(new Vector3(0f, -0.5f, 0f), new Vector3(1000f, 1f, 1000f)).transform.SetParent(stageRoot.transform);
            return stage;
        }

        public static TeleporterInteraction PlaceTeleporter(Vector3 position)
        {
            var go = new GameObject("Teleporter");
            go.transform.SetParent(stageRoot ? stageRoot.transform : null, false);
            go.transform.position = position;
            return go.AddComponent<TeleporterInteraction>();
        }

        // The user's player master on the player team, with its body spawned at position.
        public static CharacterMaster SpawnPlayer(LocalUser user, string bodyName, Vector3 position)
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab(bodyName) ?? throw new ArgumentException("No body named " + bodyName);
            NetworkUser networkUser = user.currentNetworkUser;
            if (!networkUser)
            {
                networkUser = new GameObject("NetworkUser " + user.userProfile.name).AddComponent<NetworkUser>();
                networkUser.localUser = user;
                user.currentNetworkUser = networkUser;
            }
            networkUser.bodyIndexPreference = BodyCatalog.FindBodyIndex(bodyName);
            var go = new GameObject("PlayerMaster " + user.userProfile.name);
            CharacterMaster master = go.AddComponent<CharacterMaster>();
            master.bodyPrefab = bodyPrefab;
            master.teamIndex = TeamIndex.Player;
            go.AddComponent<PlayerCharacterMasterController>().networkUser = networkUser;
            networkUser.master = master;
            master.SpawnBody(position, Quaternion.identity);
            return master;
        }

        // A monster master of the given team with the body at bodyKey (a game asset, e.g. "Prefabs/CharacterBodies/LemurianBody") spawned at position,
        // with the given maximum health, full, and its hurt box on the game's hurt-box layer.
        public static CharacterBody SpawnMonster(string bodyKey, Vector3 position, float maxHealth, TeamIndex team = TeamIndex.Monster)
        {
            CharacterMaster master = new GameObject("MonsterMaster").AddComponent<CharacterMaster>();
            master.bodyPrefab = LegacyResourcesAPI.Load<GameObject>(bodyKey) ?? throw new ArgumentException("No body at " + bodyKey);
            master.teamIndex = team;
            CharacterBody body = master.SpawnBody(position, Quaternion.identity);
            body.hurtBoxGroup.mainHurtBox.gameObject.layer = LayerIndex.entityPrecise.intVal;
            body.baseMaxHealth = maxHealth;
            body.RecalculateStats();
            return body;
        }

        // A HUD whose main container has the main UI area, looking at target.
        public static HUD OpenHud(CharacterMaster target)
        {
            HUD hud = new GameObject("HUD").AddComponent<HUD>();
            hud.mainContainer = new GameObject("MainContainer");
            hud.mainContainer.transform.SetParent(hud.transform, false);
            new GameObject("MainUIArea").transform.SetParent(hud.mainContainer.transform, false);
            hud.targetMaster = target;
            return hud;
        }

        // The game's character select screen for user, with an icon per registered survivor.
        public static CharacterSelectController OpenCharacterSelect(LocalUser user)
        {
            GameObject screen = UnityEngine.Object.Instantiate(LegacyResourcesAPI.Load<GameObject>("Prefabs/UI/CharacterSelectUI"));
            screen.GetComponent<MPEventSystem>().localUser = user;
            foreach (SurvivorDef survivor in SurvivorCatalog.allSurvivorDefs)
            {
                var icon = new GameObject("SurvivorIcon " + survivor.cachedName);
                icon.transform.SetParent(screen.transform, false);
                SurvivorIconController controller = icon.AddComponent<SurvivorIconController>();
                controller.survivorDef = survivor;
                controller.survivorIcon = icon.AddComponent<RawImage>();
            }
            return screen.GetComponent<CharacterSelectController>();
        }

        // The survivor's lobby display, wearing the skin chosen in the user's loadout.
        public static GameObject ShowSurvivorDisplay(LocalUser user, SurvivorDef survivor)
        {
            GameObject display = UnityEngine.Object.Instantiate(survivor.displayPrefab);
            uint skin = user.userProfile.loadout.bodyLoadoutManager.GetSkinIndex(BodyCatalog.FindBodyIndex(survivor.bodyPrefab));
            ModelSkinController skins = display.GetComponentInChildren<ModelSkinController>(true);
            if (skins) skins.ApplySkin((int)skin);
            return display;
        }
    }
}
