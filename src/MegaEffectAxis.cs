/*
 * Three choices: X, Y, or both together.
 */
using UnityEngine;

public enum MegaEffectAxis
{
	X,
	Y,
	XY
}
