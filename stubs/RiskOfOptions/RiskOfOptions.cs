// Stand-in for RiskOfOptions: the options menu's registry of controls, icon and description per mod.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx.Configuration;
using RiskOfOptions.OptionConfigs;
using RiskOfOptions.Options;
using UnityEngine;

namespace RiskOfOptions
{
    public static class ModSettingsManager
    {
        public class ModEntry
        {
            public Sprite Icon;
            public string Description;
            public List<BaseOption> Options = new List<BaseOption>();
        }

        // Registered options, icon and description, by the calling plug-in's GUID.
        public static Dictionary<string, ModEntry> Mods { get; } = new Dictionary<string, ModEntry>();

        /// <summary>
        /// Only the calling-assembly form exists here. RiskOfOptions also has overloads that take a
        /// mod GUID and name, and it builds a menu control. This stub never does that.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddOption(BaseOption option) => For(Assembly.GetCallingAssembly()).Options.Add(option);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetModIcon(Sprite iconSprite) => For(Assembly.GetCallingAssembly()).Icon = iconSprite;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetModDescription(string description) => For(Assembly.GetCallingAssembly()).Description = description;

        private static ModEntry For(Assembly caller)
        {
            string guid = caller.GetName().Name;
            foreach (var info in BepInEx.Bootstrap.Chainloader.PluginInfos.Values)
            {
                if (info.Instance != null && info.Instance.GetType().Assembly == caller)
                {
                    guid = info.Metadata.GUID;
                }
            }
            if (!Mods.TryGetValue(guid, out ModEntry mod))
            {
                mod = Mods[guid] = new ModEntry();
            }
            return mod;
        }
    }
}

namespace RiskOfOptions.OptionConfigs
{
    public class BaseOptionConfig
    {
        public bool restartRequired;
    }

    /// <summary>
    /// RiskOfOptions' slider config carries more fields, such as a name, description and category;
    /// this stub keeps only these.
    /// </summary>
    public class SliderConfig : BaseOptionConfig
    {
        public float min;
        public float max;
        public string formatString;
    }

    public class IntSliderConfig : BaseOptionConfig
    {
        public int min;
        public int max;
    }
}

namespace RiskOfOptions.Options
{
    public abstract class BaseOption
    {
        protected BaseOption(ConfigEntryBase entry, BaseOptionConfig config)
        {
            Entry = entry;
            Config = config;
        }

        public ConfigEntryBase Entry { get; }
        public BaseOptionConfig Config { get; }
    }

    public class CheckBoxOption : BaseOption
    {
        public CheckBoxOption(ConfigEntry<bool> configEntry, bool restartRequired)
            : base(configEntry, new BaseOptionConfig { restartRequired = restartRequired })
        {
        }
    }

    public class SliderOption : BaseOption
    {
        public SliderOption(ConfigEntry<float> configEntry, SliderConfig config) : base(configEntry, config)
        {
        }
    }

    public class IntSliderOption : BaseOption
    {
        public IntSliderOption(ConfigEntry<int> configEntry, IntSliderConfig config) : base(configEntry, config)
        {
        }
    }

    public class KeyBindOption : BaseOption
    {
        public KeyBindOption(ConfigEntry<KeyboardShortcut> configEntry, bool restartRequired)
            : base(configEntry, new BaseOptionConfig { restartRequired = restartRequired })
        {
        }
    }
}
