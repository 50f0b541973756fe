/*
 * Names the product editions and the Sentinel RMS feature identifier for each.
 */
using System;
using Newtonsoft.Json;

namespace NorneVio.Module.Win.Licensing {
    /// <summary>
    /// Network (3) equals Plugin | Freelance, so a bitwise test for either of those flags also
    /// matches Network.
    /// </summary>
    [Flags]
    public enum LicenseVersion {
        Plugin = 1,
        Freelance = 2,
        Network = 3
    }

    internal static class SafeNetRmsFeatures {
        public const string FreelanceEdition = "EvvavoDesktop";
        public const string Plugin = "EvvavoLite";
        public const string NetworkEdition = "EvvavoTeam";
    }
}
