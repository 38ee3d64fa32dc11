/*
 * The four colour channels plus None, usable as weight sources.
 */
using UnityEngine;

public enum MegaWeightChannel
{
	Red,
	Green,
	Blue,
	Alpha,
	None
}
