/*
 * Plugin entry point. On load it stores the singleton, starts logging and language tokens, builds
 * the ghoul survivor, registers the content packs and registers the heal sync network message.
 */
using BepInEx;
using GhoulMod.Modules;
using GhoulMod.Modules.Characters;
using GhoulMod.Survivors.Ghoul;
using R2API;
using R2API.Networking;
using R2API.Utils;
using System.Net.Http.Headers;
using System.Security;
using System.Security.Permissions;
using UnityEngine;

[module: UnverifiableCode]
#pragma warning disable
namespace GhoulMod
{
    /// <summary>
    /// Every player must run this plugin at the same version to join a session.
    /// </summary>
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    [BepInPlugin(MODUID, MODNAME, MODVERSION)]
    public class GhoulPlugin : BaseUnityPlugin
    {
        public const string MODUID = "com.welreren.GhoulSurvMod";
        public const string MODNAME = "GhoulMod";
        public const string MODVERSION = "1.0.0";

        public const string DEVELOPER_PREFIX = "WELREREN";
        public static bool rooInstalled
        {
            get
            {
                // Checks whether RiskOfOptions is loaded by looking for its plugin GUID among the
                // loaded BepInEx plugins.
                return BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions");
            }
        }

        public static GhoulPlugin instance;

        private void Awake()
        {
            // Set first, because Config's static field reads GhoulPlugin.instance.Config, and
            // survivor setup may bind config entries.
            instance = this;
            Log.Init(Logger);
            Modules.Language.Init();

            new GhoulSurvivor().Initialize();
            new ContentPacks().Initialize();
            NetworkingAPI.RegisterMessageType<GhoulMod.Modules.Helpers.SyncHeal>();
        }
    }
}
