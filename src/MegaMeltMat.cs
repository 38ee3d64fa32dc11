using UnityEngine;

/// <summary>
/// Five presets: Ice, Glass, Jelly, Plastic and Custom.
/// </summary>
public enum MegaMeltMat { Ice, Glass, Jelly, Plastic, Custom };
