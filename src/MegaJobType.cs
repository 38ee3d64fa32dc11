/*
 * Lists five job kinds: a modifier pass and calculations of face or vertex normals and tangents.
 */
using UnityEngine;

public enum MegaJobType
{
	Modifier,
	FaceNormalCalc,
	VertexNormalCalc,
	FaceTangentCalc,
	VertexTangentCalc
}
