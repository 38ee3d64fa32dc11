/*
 * Bundles a MegaBox3, an offset, a MegaModifiers reference and a GameObject as public fields.
 */
using UnityEngine;

public struct MegaModContext
{
	public MegaBox3		bbox;
	public Vector3		Offset;
	public MegaModifiers	mod;
	public GameObject	go;
}
