/*
 * VoiceViewScanRules.Decide: the order of its conditions, the incomplete window and the 20 s
 * safety boundary.
 */
using PeakVoiceFix;
using Xunit;
using static PeakVoiceFix.VoiceViewScanRules;

namespace Tests;

public class VoiceViewScanRulesTests
{
    [Fact]
    public void EachConditionWinsOverTheOnesAfterIt()
    {
        // Each call meets every later condition too, so clearing one flag at a time shows that the
        // earlier one takes precedence.
        Assert.Equal(VoiceViewScanReason.NoCache, Decide(false, true, true, true, 200, 0, 300));
        Assert.Equal(VoiceViewScanReason.ContextChanged, Decide(true, true, true, true, 200, 0, 300));
        Assert.Equal(VoiceViewScanReason.Destroyed, Decide(true, false, true, true, 200, 0, 300));
        Assert.Equal(VoiceViewScanReason.Incomplete, Decide(true, false, false, true, 200, 0, 300));
    }

    [Fact]
    public void IncompleteEndsWithItsWindowAndSafetyComesAtTwentySeconds()
    {
        // The fourth flag is still set, but a fifth argument equal to the seventh (110) already
        // ends the window, and 110 − 100 = 10 is short of the safety gap.
        Assert.Equal(VoiceViewScanReason.None, Decide(true, false, false, true, 110, 100, 110));
        // 120 − 100 = 20 hits the boundary exactly, so equality counts as Safety.
        Assert.Equal(VoiceViewScanReason.Safety, Decide(true, false, false, false, 120, 100, 0));
        // 119.9 − 100 = 19.9 falls just short, giving None.
        Assert.Equal(VoiceViewScanReason.None, Decide(true, false, false, false, 119.9f, 100, 0));
    }
}
