/*
 * Three repeat behaviours: Loop, Clamp and PingPong.
 */
using UnityEngine;

public enum MegaRepeatMode
{
	Loop,
	Clamp,
	PingPong
}
