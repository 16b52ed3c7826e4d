using System;
using System.IO;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GhoulMod.Tests
{
    // Loads the plug-in once, as BepInEx would, with the cursed setting on and the options menu present; its config folder goes when the tests end.
    public class GhoulFixture : IDisposable
    {
        public readonly string ConfigDir = Path.Combine(Path.GetTempPath(), "ghoulmod-tests-" + Guid.NewGuid().ToString("N"));

        public GhoulFixture()
        {
            Directory.CreateDirectory(ConfigDir);
            File.WriteAllText(Path.Combine(ConfigDir, GhoulPlugin.MODUID + ".cfg"), "[01-General]\nEnable/Disable Cursed = true\n");
            Host.RegisterPlugin("com.rune580.riskofoptions");
            Host.LoadPlugins(Path.Combine(AppContext.BaseDirectory, "GhoulMod.dll"), ConfigDir);
        }

        public void Dispose() => Directory.Delete(ConfigDir, true);
    }

    [CollectionDefinition("Ghoul")]
    public class GhoulCollection : ICollectionFixture<GhoulFixture>
    {
    }
}
