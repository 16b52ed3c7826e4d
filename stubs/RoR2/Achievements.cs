// Stand-in for the game's achievements: RegisterAchievement, AchievementDef, BaseAchievement, BaseServerAchievement and the manager that installs and drives them.
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2.Achievements;
using UnityEngine;

namespace RoR2
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAchievementAttribute : Attribute
    {
        public readonly string identifier;
        public readonly string unlockableRewardIdentifier;
        public readonly string prerequisiteAchievementIdentifier;
        public readonly uint lunarCoinReward;
        public readonly Type serverTrackerType;

        public RegisterAchievementAttribute(string identifier, string unlockableRewardIdentifier, string prerequisiteAchievementIdentifier, uint lunarCoinReward, Type serverTrackerType = null)
        {
            this.identifier = identifier;
            this.unlockableRewardIdentifier = unlockableRewardIdentifier;
            this.prerequisiteAchievementIdentifier = prerequisiteAchievementIdentifier;
            this.lunarCoinReward = lunarCoinReward;
            this.serverTrackerType = serverTrackerType;
        }
    }

    public class AchievementDef
    {
        public string identifier;
        public string unlockableRewardIdentifier;
        public string prerequisiteAchievementIdentifier;
        public Type type;
        public Type serverTrackerType;

        // The tokens the game shows the achievement by.
        public string nameToken => "ACHIEVEMENT_" + identifier.ToUpperInvariant() + "_NAME";
        public string descriptionToken => "ACHIEVEMENT_" + identifier.ToUpperInvariant() + "_DESCRIPTION";
    }

    // Finds the [RegisterAchievement] classes of the loaded assemblies, installs for each local user the
    // ones its profile lacks (prerequisite met), and each tick tells them whether the user's body is the required one.
    public static class AchievementManager
    {
        private static AchievementDef[] achievementDefs;
        private static readonly List<BaseAchievement> installed = new List<BaseAchievement>();

        public static IEnumerable<AchievementDef> allAchievementDefs => achievementDefs ?? (achievementDefs = CollectDefs());

        public static AchievementDef GetAchievementDef(string identifier) => allAchievementDefs.FirstOrDefault(d => d.identifier == identifier);

        private static AchievementDef[] CollectDefs()
        {
            if (achievementDefs == null) RoR2Application.onFixedUpdate += Tick;
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => typeof(BaseAchievement).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (t, a: (RegisterAchievementAttribute)Attribute.GetCustomAttribute(t, typeof(RegisterAchievementAttribute))))
                .Where(x => x.a != null)
                .Select(x => new AchievementDef
                {
                    identifier = x.a.identifier,
                    unlockableRewardIdentifier = x.a.unlockableRewardIdentifier,
                    prerequisiteAchievementIdentifier = x.a.prerequisiteAchievementIdentifier,
                    type = x.t,
                    serverTrackerType = x.a.serverTrackerType
                }).ToArray();
        }

        // Looks again for achievements, as plug-ins may have loaded since.
        internal static void OnLocalUserAdded(LocalUser user)
        {
            // The game builds its achievement list once, at startup. This stub scans every
            // assembly again each time a local user is added.
            achievementDefs = CollectDefs();
            InstallMissing(user);
        }

        private static void InstallMissing(LocalUser user)
        {
            foreach (AchievementDef def in allAchievementDefs)
            {
                UserProfile profile = user.userProfile;
                bool prerequisiteMet = string.IsNullOrEmpty(def.prerequisiteAchievementIdentifier) || profile.HasAchievement(def.prerequisiteAchievementIdentifier);
                if (profile.HasAchievement(def.identifier) || !prerequisiteMet || installed.Any(a => a.localUser == user && a.achievementDef.identifier == def.identifier)) continue;
                var achievement = (BaseAchievement)Activator.CreateInstance(def.type);
                achievement.achievementDef = def;
                achievement.localUser = user;
                achievement.userProfile = profile;
                installed.Add(achievement);
                achievement.OnInstall();
            }
        }

        private static void Tick()
        {
            foreach (BaseAchievement a in installed.ToArray())
            {
                if (!installed.Contains(a) || a.requiredBodyIndex == BodyIndex.None) continue;
                CharacterBody body = a.localUser.cachedBody;
                bool met = body && body.bodyIndex == a.requiredBodyIndex;
                if (met == a.bodyRequirementMet) continue;
                a.bodyRequirementMet = met;
                if (met) a.OnBodyRequirementMet();
                else a.OnBodyRequirementBroken();
            }
        }

        // The profile records the achievement and gets its unlockable; the achievement stops tracking.
        internal static void Grant(BaseAchievement achievement)
        {
            if (!installed.Remove(achievement)) return;
            AchievementDef def = achievement.achievementDef;
            achievement.userProfile.AddAchievement(def.identifier, true);
            // The attribute's lunar coin reward is never paid here, though the game pays it on
            // unlock; no unlock notification is shown either.
            UnlockableDef unlockable = UnlockableCatalog.GetUnlockableDef(def.unlockableRewardIdentifier);
            if (unlockable) achievement.userProfile.GrantUnlockable(unlockable);
            if (achievement.bodyRequirementMet)
            {
                achievement.bodyRequirementMet = false;
                achievement.OnBodyRequirementBroken();
            }
            achievement.OnUninstall();
            InstallMissing(achievement.localUser);
        }
    }
}

namespace RoR2.Achievements
{
    public abstract class BaseAchievement
    {
        public LocalUser localUser;
        public UserProfile userProfile;
        public AchievementDef achievementDef;
        public BodyIndex requiredBodyIndex = BodyIndex.None;
        public bool shouldGrant;
        internal bool bodyRequirementMet;
        private BaseServerAchievement serverTracker;

        public virtual void OnInstall()
        {
            requiredBodyIndex = LookUpRequiredBodyIndex();
        }

        public virtual void OnUninstall()
        {
            SetServerTracked(false);
        }

        public virtual BodyIndex LookUpRequiredBodyIndex() => BodyIndex.None;

        public virtual void OnBodyRequirementMet()
        {
        }

        public virtual void OnBodyRequirementBroken()
        {
        }

        public virtual void TryToCompleteActivity()
        {
        }

        public void Grant()
        {
            if (shouldGrant) return;
            shouldGrant = true;
            AchievementManager.Grant(this);
        }

        // While tracked, an instance of the def's server tracker type watches the server for this user.
        protected void SetServerTracked(bool shouldTrack)
        {
            if (shouldTrack && serverTracker == null && achievementDef?.serverTrackerType != null)
            {
                // In the game the tracker runs on the server and reports over the network. This
                // stub builds it in the same process, for the local user's current network user.
                serverTracker = (BaseServerAchievement)Activator.CreateInstance(achievementDef.serverTrackerType, true);
                serverTracker.achievement = this;
                serverTracker.networkUser = localUser.currentNetworkUser;
                serverTracker.OnInstall();
            }
            else if (!shouldTrack && serverTracker != null)
            {
                BaseServerAchievement tracker = serverTracker;
                serverTracker = null;
                tracker.OnUninstall();
            }
        }
    }

    public abstract class BaseServerAchievement
    {
        public NetworkUser networkUser;
        internal BaseAchievement achievement;

        public virtual void OnInstall()
        {
        }

        public virtual void OnUninstall()
        {
        }

        /// <summary>
        /// Calls the achievement directly, where the game sends a server tracker's grant to the
        /// owning client as a network message.
        /// </summary>
        protected void Grant() => achievement.Grant();

        protected void ServerTryToCompleteActivity() => achievement.TryToCompleteActivity();

        protected CharacterBody GetCurrentBody() => networkUser ? networkUser.GetCurrentBody() : null;

        protected bool IsCurrentBody(CharacterBody characterBody) => characterBody && characterBody == GetCurrentBody();

        protected bool IsCurrentBody(GameObject gameObject) => gameObject && IsCurrentBody(gameObject.GetComponent<CharacterBody>());
    }
}
