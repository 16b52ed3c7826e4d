// Stand-in for BepInEx's chainloader and the game's content loading: host-side controls for plug-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace Stubs
{
    public static partial class Host
    {
        // Loads every [BepInPlugin] class of the assembly at dllPath: its GameObject gets the plug-in
        // with Info, Config (<GUID>.cfg in configDir, default "config" beside the dll) and Logger set,
        // then wakes it. Then the game collects every content pack into its catalogs.
        public static List<PluginInfo> LoadPlugins(string dllPath, string configDir = null)
        {
            dllPath = Path.GetFullPath(dllPath);
            configDir = configDir ?? Path.Combine(Path.GetDirectoryName(dllPath), "config");
            string assemblyName = AssemblyName.GetAssemblyName(dllPath).Name;
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName)
                ?? Assembly.LoadFrom(dllPath);
            var loaded = new List<PluginInfo>();
            foreach (Type type in assembly.GetTypes().Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t) && !t.IsAbstract))
            {
                BepInPlugin metadata = type.GetCustomAttribute<BepInPlugin>();
                if (metadata == null)
                {
                    continue;
                }
                var holder = new GameObject(metadata.GUID);
                holder.SetActive(false);
                var plugin = (BaseUnityPlugin)holder.AddComponent(type);
                var info = new PluginInfo { Metadata = metadata, Location = dllPath, Instance = plugin };
                plugin.Info = info;
                plugin.Config = new ConfigFile(Path.Combine(configDir, metadata.GUID + ".cfg"), true, metadata);
                plugin.Logger = new ManualLogSource(metadata.Name);
                Chainloader.PluginInfos[metadata.GUID] = info;
                holder.SetActive(true);
                loaded.Add(info);
            }
            RoR2.ContentManagement.ContentManager.Collect();
            return loaded;
        }

        // Lists a plug-in as loaded without any code, e.g. the options menu's "com.rune580.riskofoptions".
        public static PluginInfo RegisterPlugin(string guid, string name = null, string version = "1.0.0")
        {
            var info = new PluginInfo { Metadata = new BepInPlugin(guid, name ?? guid, version) };
            Chainloader.PluginInfos[guid] = info;
            return info;
        }
    }
}
