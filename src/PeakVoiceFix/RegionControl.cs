/*
 * Names Photon's cloud regions for the player.
 */
namespace PeakVoiceFix;

using System.Collections.Generic;

internal static class RegionControl
{
    private static readonly Dictionary<string, string> Names = new()
    {
        ["asia"] = "Asia", ["au"] = "Australia", ["cae"] = "Canada, East", ["eu"] = "Europe",
        ["in"] = "India", ["jp"] = "Japan", ["kr"] = "South Korea", ["sa"] = "South America",
        ["us"] = "USA, East", ["usw"] = "USA, West",
    };

    // A code that has no name here is shown as it is.
    internal static string Describe(string regionCode) =>
        Names.TryGetValue(regionCode, out var name) ? name : regionCode;
}
