/*
 * Binds BepInEx config entries and, when RiskOfOptions is loaded, adds a matching settings-menu
 * control chosen by the entry's value type. It also gives keyboard-shortcut helpers that report a
 * press only on the frame the main key goes down while all modifiers are held.
 */
using System.Runtime.CompilerServices;
using BepInEx.Configuration;
using RiskOfOptions;
using UnityEngine;
using RiskOfOptions.Options;
using RiskOfOptions.OptionConfigs;

namespace GhoulMod.Modules
{
    public static class Config
    {
        /// <summary>
        /// Initialized on first use of Config, so that use must come after GhoulPlugin.Awake has
        /// set instance.
        /// </summary>
        public static ConfigFile MyConfig = GhoulPlugin.instance.Config;

        public static ConfigEntry<bool> CharacterEnableConfig(string section, string characterName, string description = "", bool enabledByDefault = true)
        {
            if (string.IsNullOrEmpty(description))
            {
                description = "Set to false to disable this character and as much of its code and content as possible";
            }

            // Character toggles always require a restart and always get the default description
            // when none is given.
            return Config.BindAndOptions(section, "Enable " + characterName, enabledByDefault, description, true);
        }

        /// <summary>
        /// This overload gives a default menu range of 0 to 20, which only float and int entries
        /// use.
        /// </summary>
        public static ConfigEntry<T> BindAndOptions<T>(string section, string name, T defaultValue, string description = "", bool restartRequired = false) => BindAndOptions<T>(section, name, defaultValue, 0f, 20f, description, restartRequired);

        public static ConfigEntry<T> BindAndOptions<T>(string section, string name, T defaultValue, float min, float max, string description = "", bool restartRequired = false)
        {
            if (string.IsNullOrEmpty(description))
            {
                description = name;
            }

            if (restartRequired)
            {
                // For example, an empty description for "Speed" becomes "Speed (restart
                // required)".
                description += " (restart required)";
            }

            ConfigEntry<T> configEntry = MyConfig.Bind(section, name, defaultValue, description);
            if (GhoulPlugin.rooInstalled)
            {
                TryRegisterOption(configEntry, min, max, restartRequired);
            }

            return configEntry;
        }


        public static ConfigEntry<float> BindAndOptionsSlider(string section, string name, float defaultValue, string description, float min = 0, float max = 20, bool restartRequired = false) => BindAndOptions(section, name, defaultValue, min, max, description, restartRequired);
     

        /// <summary>
        /// Kept out of line and unoptimized, so the RiskOfOptions types it names are only resolved
        /// when it actually runs, which happens only when rooInstalled is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static void TryRegisterOption<T>(ConfigEntry<T> entry, float min, float max, bool restartRequired)
        {
            // Each supported type gets its own control. Floats get a slider with two decimals.
            // Ints get an integer slider with the range truncated, so 0.0 to 20.0 becomes 0 to 20.
            // Bools get a checkbox and keyboard shortcuts get a key binding. Entries of any other
            // type are bound but get no control.
            if (entry is ConfigEntry<float>)
            {
                ModSettingsManager.AddOption(new SliderOption(entry as ConfigEntry<float>, new SliderConfig() { min = min, max = max, formatString = "{0:0.00}" , restartRequired = restartRequired }));

            }

            if (entry is ConfigEntry<int>)
            {
                ModSettingsManager.AddOption(new IntSliderOption(entry as ConfigEntry<int>, new IntSliderConfig() { min = (int)min, max = (int)max , restartRequired = restartRequired }));

            }

            if (entry is ConfigEntry<bool>)
            {
                ModSettingsManager.AddOption(new CheckBoxOption(entry as ConfigEntry<bool>, restartRequired));
            }

            if (entry is ConfigEntry<KeyboardShortcut>)
            {
                ModSettingsManager.AddOption(new KeyBindOption(entry as ConfigEntry<KeyboardShortcut>, restartRequired));
            }
        }

        //needed because key down only detects until the key is actually released
        public static bool GetKeyPressed(KeyboardShortcut entry)
        {
            // Any modifier not held makes the check fail before the main key is looked at. With no
            // modifiers, the result depends only on the main key.
            foreach (var modifier in entry.Modifiers)
            {
                if (!Input.GetKey(modifier))
                {
                    return false;
                }
            }
            return Input.GetKeyDown(entry.MainKey);
        }
        public static void InitROO(Sprite modSprite, string modDescription)
        {
            // The RiskOfOptions calls are kept in a separate method, so they are never reached
            // without the plugin.
            if(GhoulPlugin.rooInstalled) _InitROO(modSprite, modDescription);
        }
        //This is done because otherwise it won't load if ROO is not installed
        public static void _InitROO(Sprite modSprite, string modDescription)
        {
            ModSettingsManager.SetModIcon(modSprite);
            ModSettingsManager.SetModDescription(modDescription);
        }

        public static bool RobGetKeyPressed(ConfigEntry<KeyboardShortcut> entry)
        {
            // Reads entry.Value on each call, so a shortcut rebound in the menu takes effect on
            // the next check.
            foreach (var modifier in entry.Value.Modifiers)
            {
                if (!Input.GetKey(modifier))
                {
                    return false;
                }
            }
            return Input.GetKeyDown(entry.Value.MainKey);
        }

        


    }
}
