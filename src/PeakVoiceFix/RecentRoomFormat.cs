/*
 * The texts of a recent-rooms row: what happened and where, and how long ago.
 */
namespace PeakVoiceFix;

using System;

internal static class RecentRoomFormat
{
    internal static string Details(LastJoinedRoomRecord record, Func<string, string> describeRegion) =>
        string.Format(L.Get(record.Hosted ? "recent_hosted" : "recent_joined"), describeRegion(record.Region));

    // Whole minutes, then hours, then days: the row rebuilds the caption every 15 s, so a step is
    // never shown more than that late.
    internal static string Caption(LastJoinedRoomRecord record, DateTime nowUtc)
    {
        var ago = nowUtc - record.WhenUtc;
        if (ago.TotalMinutes < 1) return L.Get("recent_now");
        if (ago.TotalHours < 1) return string.Format(L.Get("recent_minutes"), (int)ago.TotalMinutes);
        if (ago.TotalDays < 1) return string.Format(L.Get("recent_hours"), (int)ago.TotalHours);
        return string.Format(L.Get("recent_days"), (int)ago.TotalDays);
    }
}
