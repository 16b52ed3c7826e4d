// Stand-in for the game's masters and players: CharacterMaster, PlayerCharacterMasterController, NetworkUser, LocalUser(Manager), UserProfile, Loadout, AI skill drivers.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace RoR2
{
    public class CharacterMaster : MonoBehaviour
    {
        private static readonly List<CharacterMaster> instancesList = new List<CharacterMaster>();

        public static readonly ReadOnlyCollection<CharacterMaster> readOnlyInstancesList = instancesList.AsReadOnly();

        public GameObject bodyPrefab;
        public TeamIndex teamIndex;
        private GameObject bodyInstanceObject;

        public Inventory inventory => GetComponent<Inventory>();

        public PlayerCharacterMasterController playerCharacterMasterController => GetComponent<PlayerCharacterMasterController>();

        // One process is server and host: a player's master has authority when its user is local, any other master always.
        public bool hasAuthority => !playerCharacterMasterController || playerCharacterMasterController.hasAuthority;

        public CharacterBody GetBody() => bodyInstanceObject ? bodyInstanceObject.GetComponent<CharacterBody>() : null;

        public GameObject GetBodyObject() => bodyInstanceObject ? bodyInstanceObject : null;

        private void Awake()
        {
            if (!GetComponent<Inventory>()) gameObject.AddComponent<Inventory>();
        }

        private void OnEnable() => instancesList.Add(this);

        private void OnDisable() => instancesList.Remove(this);

        // Places a copy of bodyPrefab, tied to this master, on its team, wearing the user's chosen skin.
        public CharacterBody SpawnBody(Vector3 position, Quaternion rotation)
        {
            if (!bodyPrefab) return null;
            // The body is only instantiated here and not spawned over the network, as the game's
            // master does.
            bodyInstanceObject = Instantiate(bodyPrefab, position, rotation);
            CharacterBody body = bodyInstanceObject.GetComponent<CharacterBody>();
            body.master = this;
            if (body.teamComponent) body.teamComponent.teamIndex = teamIndex;
            UserProfile profile = playerCharacterMasterController?.networkUser?.localUser?.userProfile;
            ModelSkinController skins = bodyInstanceObject.GetComponentInChildren<ModelSkinController>(true);
            // A skin the user hasn't unlocked falls back to the default.
            int skin = profile == null ? 0 : (int)profile.loadout.bodyLoadoutManager.GetSkinIndex(body.bodyIndex);
            if (skins) skins.ApplySkin(profile != null && skin < skins.skins.Length && (!skins.skins[skin].unlockableDef || profile.HasUnlockable(skins.skins[skin].unlockableDef)) ? skin : 0);
            GenericSkill[] slots = bodyInstanceObject.GetComponents<GenericSkill>();
            for (int i = 0; profile != null && i < slots.Length; i++)
            {
                // A variant the user hasn't unlocked falls back to the family's default.
                uint variant = profile.loadout.bodyLoadoutManager.GetSkillVariant(body.bodyIndex, i);
                RoR2.Skills.SkillFamily.Variant chosen = slots[i].skillFamily.variants[variant < slots[i].skillFamily.variants.Length ? variant : 0];
                if (!chosen.unlockableDef || profile.HasUnlockable(chosen.unlockableDef)) slots[i].SetBaseSkill(chosen.skillDef);
            }
            body.OnInventoryChanged();
            return body;
        }

        internal void OnInventoryChanged()
        {
            CharacterBody body = GetBody();
            if (body) body.OnInventoryChanged();
        }
    }

    public class PlayerCharacterMasterController : MonoBehaviour
    {
        private static readonly List<PlayerCharacterMasterController> instancesList = new List<PlayerCharacterMasterController>();

        public static readonly ReadOnlyCollection<PlayerCharacterMasterController> instances = instancesList.AsReadOnly();

        public NetworkUser networkUser;

        public bool hasAuthority => networkUser && networkUser.isLocalPlayer;

        private void OnEnable() => instancesList.Add(this);

        private void OnDisable() => instancesList.Remove(this);
    }

    public class NetworkUser : MonoBehaviour
    {
        public LocalUser localUser;
        public BodyIndex bodyIndexPreference = BodyIndex.None;
        public CharacterMaster master;

        public bool isLocalPlayer => localUser != null;

        public CharacterBody GetCurrentBody() => master ? master.GetBody() : null;
    }

    public class LocalUser
    {
        public int id;
        public UserProfile userProfile;
        public NetworkUser currentNetworkUser;

        public CharacterBody cachedBody => currentNetworkUser ? currentNetworkUser.GetCurrentBody() : null;
    }

    public static class LocalUserManager
    {
        private static readonly List<LocalUser> localUsersList = new List<LocalUser>();

        public static LocalUser GetFirstLocalUser() => localUsersList.Count > 0 ? localUsersList[0] : null;

        // Host side: a user signs in with a fresh profile, and the achievements it lacks start tracking.
        internal static LocalUser AddUser(string name)
        {
            var user = new LocalUser { id = localUsersList.Count + 1, userProfile = new UserProfile { name = name } };
            localUsersList.Add(user);
            AchievementManager.OnLocalUserAdded(user);
            return user;
        }
    }

    public class UserProfile
    {
        public string name;
        public readonly Loadout loadout = new Loadout();
        public readonly List<string> achievementsList = new List<string>();
        private readonly HashSet<UnlockableDef> unlockables = new HashSet<UnlockableDef>();

        public bool HasUnlockable(UnlockableDef unlockableDef) => unlockableDef && unlockables.Contains(unlockableDef);

        public void GrantUnlockable(UnlockableDef unlockableDef)
        {
            if (unlockableDef) unlockables.Add(unlockableDef);
        }

        public bool HasAchievement(string achievementName) => achievementsList.Contains(achievementName);

        public void AddAchievement(string achievementName, bool isExternal)
        {
            if (!HasAchievement(achievementName)) achievementsList.Add(achievementName);
        }
    }

    public class Loadout
    {
        public readonly BodyLoadoutManager bodyLoadoutManager = new BodyLoadoutManager();

        public class BodyLoadoutManager
        {
            private readonly Dictionary<BodyIndex, uint> skins = new Dictionary<BodyIndex, uint>();

            public uint GetSkinIndex(BodyIndex bodyIndex) => skins.TryGetValue(bodyIndex, out uint s) ? s : 0u;

            public void SetSkinIndex(BodyIndex bodyIndex, uint skinIndex) => skins[bodyIndex] = skinIndex;

            private readonly Dictionary<(BodyIndex, int), uint> variants = new Dictionary<(BodyIndex, int), uint>();

            public uint GetSkillVariant(BodyIndex bodyIndex, int skillSlot) => variants.TryGetValue((bodyIndex, skillSlot), out uint v) ? v : 0u;

            public void SetSkillVariant(BodyIndex bodyIndex, int skillSlot, uint skillVariant) => variants[(bodyIndex, skillSlot)] = skillVariant;
        }
    }
}

namespace RoR2.CharacterAI
{
    public class AISkillDriver : MonoBehaviour
    {
        public enum MovementType
        {
            ChaseMoveTarget
        }

        public enum AimType
        {
            AtCurrentEnemy
        }

        public string customName;
        public SkillSlot skillSlot;
        public bool requireSkillReady;
        public float minDistance;
        public float maxDistance = float.PositiveInfinity;
        public MovementType movementType;
        public AimType aimType;
        public bool shouldSprint;
    }
}
