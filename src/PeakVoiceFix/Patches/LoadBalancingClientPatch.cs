/*
 * Forwards incoming Photon events with code 186 to NetworkManager before the client handles them.
 */
using HarmonyLib;
using Photon.Realtime;

namespace PeakVoiceFix.Patches
{
    [HarmonyPatch(typeof(LoadBalancingClient))]
    public class LoadBalancingClientPatch
    {
        [HarmonyPatch(nameof(LoadBalancingClient.OnEvent))]
        [HarmonyPrefix]
        public static void OnEventPrefix(ExitGames.Client.Photon.EventData photonEvent)
        {
            // A void prefix never skips the original, so OnEvent still runs afterwards.
            if (photonEvent.Code == 186)
                NetworkManager.OnEvent(photonEvent);
        }
    }
}
