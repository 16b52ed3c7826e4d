using System.Diagnostics;
using System.IO;
using System.Linq;
using RoR2;
using Stubs;
using Xunit;

namespace GhoulMod.Tests
{
    [Collection("Ghoul")]
    public class LoadTests
    {
        private readonly GhoulFixture fixture;

        public LoadTests(GhoulFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void PluginLoadsTheGhoulSurvivor()
        {
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(BodyCatalog.FindBodyPrefab("WelrerenGhoulBody"));

            Assert.NotNull(survivor);
            Assert.Equal("Ghoul", Language.GetString(survivor.displayNameToken));
            Assert.Empty(Host.Errors);
        }
    }
}
