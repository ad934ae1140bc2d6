/*
 * One room of the recent-rooms list: its code, the Photon region, whether the player hosted or
 * joined it, and when (UTC). Load and Save keep the list in a plain text file in BepInEx's config
 * folder, one record a line.
 */
namespace PeakVoiceFix;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BepInEx;

internal sealed class LastJoinedRoomRecord
{
    internal string Code, Region;
    internal bool Hosted;
    internal DateTime WhenUtc;

    private static string FilePath => Path.Combine(Paths.ConfigPath, "PeakVoiceFix.recent_rooms.txt");

    internal static List<LastJoinedRoomRecord> Load() => !File.Exists(FilePath) ? new()
        : File.ReadAllLines(FilePath).Select(line => line.Split('\t')).Select(field => new LastJoinedRoomRecord
        {
            Code = field[0],
            Region = field[1],
            Hosted = field[2] == "hosted",
            WhenUtc = DateTime.Parse(field[3], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
        }).ToList();

    internal static void Save(IEnumerable<LastJoinedRoomRecord> records) => File.WriteAllLines(FilePath,
        records.Select(record => string.Join("\t", record.Code, record.Region, record.Hosted ? "hosted" : "joined",
            record.WhenUtc.ToString("o", CultureInfo.InvariantCulture))));
}
