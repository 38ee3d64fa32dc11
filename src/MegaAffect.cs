/*
 * Lists single axes, their pairs, all three axes, or None.
 */
using UnityEngine;

public enum MegaAffect
{
	X,
	Y,
	Z,
	XY,
	XZ,
	YZ,
	XYZ, 
	None
}
