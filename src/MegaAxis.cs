/*
 * Names the three axes X, Y and Z.
 */
using UnityEngine;

public enum MegaAxis
{
	X,
	Y,
	Z
}
