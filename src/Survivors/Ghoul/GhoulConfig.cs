/*
 * Binds the Ghoul's options under the "01-General" section through Modules.Config.BindAndOptions
 * and keeps each entry in a static field, which stays null until Init runs. Other code reads the
 * entries' values through these fields.
 */
using RoR2;
using UnityEngine;
using GhoulMod.Modules;

namespace GhoulMod.Survivors.Ghoul
{
    public static class GhoulConfig
    {
        public static BepInEx.Configuration.ConfigEntry<bool> unravelOnFinalBoss;
        public static BepInEx.Configuration.ConfigEntry<bool> enragedVFX;
        public static BepInEx.Configuration.ConfigEntry<bool> cursed;

        public static BepInEx.Configuration.ConfigEntry<float> someConfigFloat;
        public static BepInEx.Configuration.ConfigEntry<float> someConfigFloatWithCustomRange;
        public static void Init()
        {
            string section = "01-General";
            unravelOnFinalBoss = Modules.Config.BindAndOptions(section, "Unravel on Mithrix Phase 2", true, "Enable to play Unravel's intrumental during Mithrix's second phase");
            enragedVFX = Modules.Config.BindAndOptions(section, "Enraged FX", true, "Enable for Enraged mode have the heartbeat and vignette");

            // This is the only binding here that passes an extra trailing true.
            cursed = Modules.Config.BindAndOptions(section, "Enable/Disable Cursed", false, "Enable to see unfinished content", true);

            someConfigFloat = Modules.Config.BindAndOptions(section, "someConfigfloat", 5f, "");
            // Sets a 0 to 50 range with a default of 5; the entry above passes no range.
            someConfigFloatWithCustomRange = Modules.Config.BindAndOptions(section, "someConfigfloat2", 5f, 0f, 50f, "if a custom range is not passed in, a float will default to a slider with range 0-20. risk of options only has sliders");
        }
    }
}
