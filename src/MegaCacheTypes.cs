/*
 * Declares two serializable enums: the data kinds Mesh, File and Image, and the repeat modes Loop,
 * Clamp and PingPong.
 */
using UnityEngine;

[System.Serializable]
public enum MegaCacheData
{
	Mesh,
	File,			
	Image,
}

[System.Serializable]
public enum MegaCacheRepeatMode
{
	Loop,
	Clamp,
	PingPong
}
