// Stand-in for R2API.Utils: the network-compatibility attribute a plug-in declares.
using System;

namespace R2API.Utils
{
    public enum CompatibilityLevel
    {
        /// <summary>
        /// R2API's CompatibilityLevel also has NoNeedForSync; this stub offers just this one value.
        /// </summary>
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        EveryoneNeedSameModVersion
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness)
        {
            CompatibilityLevel = compatibility;
            VersionStrictness = versionStrictness;
        }

        public CompatibilityLevel CompatibilityLevel { get; }
        public VersionStrictness VersionStrictness { get; }
    }
}
