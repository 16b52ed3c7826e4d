/*
 * Runs GhoulMod.Example.dll in its own dotnet process with default settings and checks the printed
 * survivor, skill families and skins; without the fixture's Cursed setting only the normal skills
 * are listed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GhoulMod.Tests
{
    public class StartTests
    {
        // The start, in a process of its own with the default settings: cursed content stays out.
        [Fact]
        public void StartPrintsTheSurvivorWithoutCursedSkills()
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GhoulMod.Example.dll")) { RedirectStandardOutput = true };
            using Process process = Process.Start(start);
            // Standard output is read to its end before WaitForExit, so a full pipe cannot block
            // the child process.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            Assert.Contains("Survivor: Ghoul, Starved and Corrupt", output);
            Assert.Contains("Skill family WelrerenGhoulBodyMiscFamily: Feral Rage\n", output);
            Assert.Contains("Skill family WelrerenGhoulBodySecondaryFamily: Ravenous Lunge\n", output);
            Assert.Contains("Skins: Default, Tokyo, Fresh Blood, Unraveled, Carnage", output);
            Assert.Contains("Loaded without errors.", output);
        }
    }
}
