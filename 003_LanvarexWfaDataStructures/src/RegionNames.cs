/*
 * Names the main region as a static read-only string.
 */
namespace Lanvarex.Wfa.DataStructures {
    public static class RegionNames {
        public static readonly string MainRegion = "MainRegion";
    }
}
