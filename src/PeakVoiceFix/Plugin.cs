/*
 * The plugin's start: BepInEx adds this class to a GameObject, and Awake applies the Harmony patches
 * in this assembly and puts the recent-rooms card on an overlay canvas that stays across scene loads.
 */
namespace PeakVoiceFix;

using BepInEx;
using HarmonyLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[BepInPlugin(Guid, "PeakVoiceFix", "1.0.0")]
public sealed class Plugin : BaseUnityPlugin
{
    internal const string Guid = "PeakVoiceFix";

    private void Awake()
    {
        new Harmony(Guid).PatchAll(typeof(Plugin).Assembly);
        var canvas = RecentRoomUi.Rect("RecentRoomsCanvas", null);
        DontDestroyOnLoad(canvas.gameObject);
        canvas.gameObject.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        LastJoinedRoomCard.Create(canvas, TMP_Settings.defaultFontAsset);
    }
}
