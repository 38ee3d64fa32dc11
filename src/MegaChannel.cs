/*
 * Names the four colour channels: red, green, blue and alpha.
 */
using UnityEngine;

public enum MegaChannel
{
	Red,
	Green,
	Blue,
	Alpha
}
