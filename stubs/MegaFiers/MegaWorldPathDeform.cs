// Replaces part of Mega-Fiers: MegaWorldPathDeform, which lays its object along a MegaShape.
using UnityEngine;

/// <summary>
/// Places its object at <see cref="percent"/> (0 to 100) of <see cref="path"/>'s length, facing
/// along the path and rolled by <see cref="rotate"/> degrees about it (Mega-Fiers bends the mesh;
/// this stand-in moves the whole object). While <see cref="animate"/> is on, percent grows by
/// <see cref="speed"/> per second, as in Mega-Fiers; it is not wrapped, the path clamps (open) or
/// wraps (closed) the place. Like every Mega-Fiers modifier it does nothing while the
/// MegaModifyObject stack on the same object is switched off.
/// </summary>
public class MegaWorldPathDeform : MonoBehaviour
{
	public MegaShape path;
	public float percent;
	public float speed = 1f;
	/// <summary>Roll about the path, in degrees.</summary>
	public float rotate;
	public bool animate;
	/// <summary>Editor gizmo size; no effect at run time.</summary>
	public Vector3 gizmoScale = Vector3.one;

	void LateUpdate()
	{
		MegaModifiers stack = GetComponent<MegaModifiers>();
		if (stack != null && !stack.Enabled)
			return;
		if (animate)
			percent += speed * Time.deltaTime;
		if (path == null)
			return;
		float alpha = percent * 0.01f;
		transform.position = path.GetWorldPoint(alpha);
		Vector3 dir = path.GetWorldTangent(alpha);
		if (dir != Vector3.zero)
			transform.rotation = Quaternion.AngleAxis(rotate, dir) * Quaternion.LookRotation(dir);
	}
}
