/*
 * Starts the plugin as BepInEx does, with its config folder in a new temporary directory, and plays
 * frames as Unity does. Dispose destroys every object, so each test begins with an empty scene;
 * the engine stand-in is one shared world, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using PeakVoiceFix;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

internal sealed class Game : IDisposable
{
    internal readonly LastJoinedRoomCard Card;

    internal Game(string configPath = null)
    {
        Paths.ConfigPath = configPath ?? Directory.CreateTempSubdirectory().FullName;
        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        Card = UnityEngine.Object.FindObjectsOfType<LastJoinedRoomCard>().Single();
    }

    internal static void Frames(float seconds)
    {
        for (var played = 0f; played < seconds; played += 1 / 60f) Time.PlayFrame(1 / 60f);
    }

    internal static TextMeshProUGUI Part(Component owner, string name) =>
        owner.GetComponentsInChildren<TextMeshProUGUI>().First(text => text.gameObject.name == name);

    public void Dispose()
    {
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            UnityEngine.Object.Destroy(behaviour.gameObject);
    }
}
