/*
 * Plays the host's part for the plugin and no more: adds it to a GameObject as BepInEx does, joins
 * each room code on the command line in turn as the game would, plays frames as Unity does, and
 * prints what the card shows (a * marks the current row).
 */
using System;
using System.Linq;
using PeakVoiceFix;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

new GameObject("BepInEx_Manager").AddComponent<Plugin>();
foreach (var code in args)
{
    PhotonNetwork.JoinRoom(code);
    for (var frame = 0; frame < 60; frame++) Time.PlayFrame(1 / 60f);
}

foreach (var row in UnityEngine.Object.FindObjectsOfType<LastJoinedRoomCard>()[0].Rows)
{
    string Shown(string name) =>
        row.GetComponentsInChildren<TextMeshProUGUI>().First(text => text.gameObject.name == name).text;
    var current = row.GetComponentsInChildren<Image>().First(image => image.gameObject.name == "Accent").color.a > 0.5f;
    Console.WriteLine($"{(current ? "*" : " ")} {Shown("Code")}  {Shown("Details")}  {Shown("When")}");
}
