/*
 * Stand-in for BepInEx, the mod loader that hosts the plugin: only the members this project calls.
 */
using System;
using System.IO;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour { }

    public static class Paths
    {
        // BepInEx/config beside the host program, as in a game's folder; a test may point it elsewhere.
        public static string ConfigPath { get; set; } =
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "BepInEx", "config")).FullName;
    }
}

namespace BepInEx.Configuration
{
    // ModConfig.cs imports this namespace; nothing in it is called.
    public class ConfigFile { }
}
