// Replaces part of ProBuilder: pb_Object, a plain stand-in (the meshes are taken as already built).
using UnityEngine;

/// <summary>A ProBuilder mesh. Plain stand-in: there is no mesh to check or rebuild.</summary>
public class pb_Object : MonoBehaviour
{
	/// <summary>Checks and rebuilds the mesh in ProBuilder; does nothing here.</summary>
	public void Verify()
	{
	}
}
