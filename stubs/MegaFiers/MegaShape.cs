// Replaces part of Mega-Fiers: MegaShape, a spline path through knots in its transform's space.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path through knots given in this transform's local space, so moving, turning or scaling the
/// transform carries the whole path. The knots are scene data: the host or a test fills
/// <see cref="points"/>. Positions along the path are fractions (0 to 1) of its length.
/// </summary>
public class MegaShape : MonoBehaviour
{
	/// <summary>The knots, in local space, in path order.</summary>
	public List<Vector3> points = new List<Vector3>();
	/// <summary>Joins the last knot back to the first; fractions past the end then wrap around
	/// (an open path stops at its ends).</summary>
	public bool closed;
	/// <summary>Curves through the knots (Catmull-Rom) instead of straight lines.</summary>
	public bool smooth = true;

	const int StepsPerSegment = 16;

	/// <summary>World point at <paramref name="alpha"/> of the path's length.</summary>
	public Vector3 GetWorldPoint(float alpha)
	{
		Vector3 dir;
		return transform.TransformPoint(Locate(alpha, out dir));
	}

	/// <summary>World direction of travel at <paramref name="alpha"/> (unit length), or zero when the
	/// path has no length.</summary>
	public Vector3 GetWorldTangent(float alpha)
	{
		Vector3 dir;
		Locate(alpha, out dir);
		if (dir.sqrMagnitude < 1e-12f)
			return Vector3.zero;
		return transform.TransformDirection(dir).normalized;
	}

	Vector3 Locate(float alpha, out Vector3 dir)
	{
		dir = Vector3.zero;
		List<Vector3> s = Sample();
		if (s.Count == 0)
			return Vector3.zero;
		if (s.Count == 1)
			return s[0];
		float[] acc = new float[s.Count];
		for (int i = 1; i < s.Count; i++)
			acc[i] = acc[i - 1] + Vector3.Distance(s[i - 1], s[i]);
		float total = acc[s.Count - 1];
		alpha = closed ? alpha - (float)System.Math.Floor(alpha) : Mathf.Clamp(alpha, 0f, 1f);
		float d = alpha * total;
		int seg = 1;
		while (seg < s.Count - 1 && acc[seg] < d)
			seg++;
		// Skip zero-length pieces so the direction is defined wherever the path has length.
		int a = seg - 1, b = seg;
		while (b < s.Count - 1 && acc[b] - acc[a] <= 0f) b++;
		while (a > 0 && acc[b] - acc[a] <= 0f) a--;
		float piece = acc[b] - acc[a];
		dir = s[b] - s[a];
		if (piece <= 0f)
			return s[a];
		return Vector3.Lerp(s[a], s[b], Mathf.Clamp((d - acc[a]) / piece, 0f, 1f));
	}

	/// <summary>The path as a dense polyline in local space.</summary>
	List<Vector3> Sample()
	{
		List<Vector3> s = new List<Vector3>();
		int n = points == null ? 0 : points.Count;
		if (n == 0)
			return s;
		int segments = closed && n > 1 ? n : n - 1;
		s.Add(points[0]);
		for (int i = 0; i < segments; i++)
		{
			Vector3 p1 = points[i], p2 = points[(i + 1) % n];
			if (!smooth)
			{
				s.Add(p2);
				continue;
			}
			Vector3 p0 = closed ? points[(i - 1 + n) % n] : (i > 0 ? points[i - 1] : p1);
			Vector3 p3 = closed ? points[(i + 2) % n] : (i + 2 < n ? points[i + 2] : p2);
			for (int k = 1; k <= StepsPerSegment; k++)
				s.Add(CatmullRom(p0, p1, p2, p3, k / (float)StepsPerSegment));
		}
		return s;
	}

	static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t, t3 = t2 * t;
		return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
			+ (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
