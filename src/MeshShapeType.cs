/*
 * Four shape kinds: Fill, Tube, Box and Ribbon.
 */
using UnityEngine;

public enum MeshShapeType
{
	Fill,
	Tube,
	Box,
	Ribbon
}
