/*
 * Two volume shapes: Box or Sphere.
 */
using UnityEngine;

public enum MegaVolumeType
{
	Box,
	Sphere
}
