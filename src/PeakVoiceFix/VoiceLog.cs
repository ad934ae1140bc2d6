/*
 * Holds voice status labels and a rule that decides whether tracked voice views need rescanning.
 * Decide checks its conditions in a fixed order and returns the first one that holds.
 */
using Photon.Pun;
using Photon.Voice;
using UnityEngine;

namespace PeakVoiceFix;

internal enum VoiceVerdict
{
    Local,
    Synced,
    Abnormal,
    CrossRegion,
    Disconnected,
    Connecting,
    Connected,
    Mismatch,
    Reported,
    Unknown
}

internal enum VoiceViewScanReason
{
    None,
    NoCache,
    ContextChanged,
    Destroyed,
    Incomplete,
    Safety
}

internal static class VoiceViewScanRules
{
    internal const float SafetyInterval = 20f;
    internal const float IncompleteWindow = 15f;

    internal static VoiceViewScanReason Decide(
        bool hasCache,
        bool contextChanged,
        bool anyDestroyed,
        bool incomplete,
        float now,
        float lastScanTime,
        float incompleteUntil)
    {
        if (!hasCache)
            return VoiceViewScanReason.NoCache;
        if (contextChanged)
            return VoiceViewScanReason.ContextChanged;
        if (anyDestroyed)
            return VoiceViewScanReason.Destroyed;
        if (incomplete && now < incompleteUntil)
            return VoiceViewScanReason.Incomplete;
        // Example: with the last scan at 100 and now at 120, 120 - 100 = 20, which is at least 20,
        // so Safety; at 119.9 the result is None.
        if (now - lastScanTime >= SafetyInterval)
            return VoiceViewScanReason.Safety;
        return VoiceViewScanReason.None;
    }
}
