/*
 * The plugin's strings, looked up by key; a key with no string is shown as it is.
 */
namespace PeakVoiceFix;

using System.Collections.Generic;

internal static class L
{
    private static readonly Dictionary<string, string> Strings = new()
    {
        ["recent_join"] = "Join",
        ["recent_delete_confirm"] = "Delete?",
        ["recent_hosted"] = "Hosted · {0}",
        ["recent_joined"] = "Joined · {0}",
        ["recent_now"] = "just now",
        ["recent_minutes"] = "{0} min ago",
        ["recent_hours"] = "{0} h ago",
        ["recent_days"] = "{0} d ago",
    };

    internal static string Get(string key) => Strings.TryGetValue(key, out var value) ? value : key;
}
