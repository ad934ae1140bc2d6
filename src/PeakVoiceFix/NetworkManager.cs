/*
 * Receives the Photon events with code 186 that LoadBalancingClientPatch forwards, and keeps what
 * each sender last sent with one.
 */
namespace PeakVoiceFix;

using System.Collections.Generic;
using ExitGames.Client.Photon;

internal static class NetworkManager
{
    // Keyed by the sender's actor number.
    internal static readonly Dictionary<int, object> LastData = new();

    internal static void OnEvent(EventData photonEvent) => LastData[photonEvent.Sender] = photonEvent.CustomData;
}
