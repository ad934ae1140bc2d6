/*
 * The easing behind the recent-rooms animations.
 */
namespace PeakVoiceFix;

using UnityEngine;

internal static class RecentRoomsMotion
{
    // Closes the same share of the gap per second whatever the frame rate; dt 0 leaves the value.
    internal static float Approach(float current, float target, float speed, float dt) =>
        current + (target - current) * (1 - Mathf.Exp(-speed * dt));
}
