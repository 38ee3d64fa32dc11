/*
 * Lists ten sources: world or local position and rotation, scale, dot rotation, angle and three
 * two-axis rotations.
 */
using UnityEngine;

public enum MegaLinkSrc
{
	Position,
	LocalPosition,
	Rotation,
	LocalRotation,
	Scale,
	DotRotation,
	Angle,
	RotationXY,
	RotationXZ,
	RotationYZ
}
