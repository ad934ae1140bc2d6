/*
 * Defines the choices for panel side and for how the panel starts.
 */
using BepInEx.Configuration;
using UnityEngine;

namespace PeakVoiceFix;

public enum UIPositionEnum
{
    Left,
    Right
}

public enum PanelStartupMode
{
    Simple,
    Off,
    RememberLast
}
