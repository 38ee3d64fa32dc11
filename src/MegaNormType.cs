/*
 * Three sources: Normals, Vertices or their Average.
 */
using UnityEngine;

public enum MegaNormType
{
	Normals,
	Vertices,
	Average
}
