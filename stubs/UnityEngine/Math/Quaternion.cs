// Engine stand-in (not Unity): Quaternion, rotations as Unity makes them (left-handed, Euler order Z, X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		const double D2R = Math.PI / 180.0, R2D = 180.0 / Math.PI;
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double m = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (m < 1e-6) return identity;
			double h = angle * D2R * 0.5, s = Math.Sin(h) / m;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(h));
		}

		// Euler(x, y, z) = AngleAxis(y, up) * AngleAxis(x, right) * AngleAxis(z, forward).
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * D2R * 0.5, hy = y * D2R * 0.5, hz = z * D2R * 0.5;
			double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		// Angles in degrees, each in [0, 360), for the order Z, X, then Y.
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w, n = qx * qx + qy * qy + qz * qz + qw * qw;
				if (n < 1e-12) return Vector3.zero;
				double s = 2.0 / n;
				double m00 = 1 - s * (qy * qy + qz * qz), m02 = s * (qx * qz + qw * qy), m10 = s * (qx * qy + qw * qz);
				double m11 = 1 - s * (qx * qx + qz * qz), m12 = s * (qy * qz - qw * qx), m20 = s * (qx * qz - qw * qy);
				double m22 = 1 - s * (qx * qx + qy * qy);
				double ex, ey, ez;
				if (Math.Abs(m12) < 1 - 1e-6) { ex = Math.Asin(-m12); ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
				else { ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2; ey = Math.Atan2(-m20, m00); ez = 0; }
				return new Vector3(Positive(ex * R2D), Positive(ey * R2D), Positive(ez * R2D));
			}
		}
		static float Positive(double deg)
		{
			deg = deg % 360.0 + 0.0; if (deg < 0) deg += 360.0;
			float f = (float)deg; return f >= 360f ? 0f : f;
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward returns identity here with nothing logged. Unity also returns
			// identity, but logs that the look rotation viewing vector is zero.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-10f)
			{
				// Up is parallel to forward: the shortest turn from forward (0, 0, 1) to f.
				if (f.z < -0.999999f) return new Quaternion(0f, 1f, 0f, 0f);
				return Normalized(-f.y, f.x, 0.0, 1.0 + f.z);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			double m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
			double t = m00 + m11 + m22, qx, qy, qz, qw;
			if (t > 0) { double s = Math.Sqrt(t + 1) * 2; qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s; }
			else if (m00 > m11 && m00 > m22) { double s = Math.Sqrt(1 + m00 - m11 - m22) * 2; qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s; }
			else if (m11 > m22) { double s = Math.Sqrt(1 + m11 - m00 - m22) * 2; qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s; }
			else { double s = Math.Sqrt(1 + m22 - m00 - m11) * 2; qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s; }
			return Normalized(qx, qy, qz, qw);
		}

		static Quaternion Normalized(double qx, double qy, double qz, double qw)
		{
			double m = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			if (m < 1e-12) return identity;
			return new Quaternion((float)(qx / m), (float)(qy / m), (float)(qz / m), (float)(qw / m));
		}
		static double Dot(Quaternion a, Quaternion b) { return (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w; }

		// 0 when the two are equal by ==, as Unity.
		public static float Angle(Quaternion a, Quaternion b)
		{ double d = Math.Min(Math.Abs(Dot(a, b)), 1.0); return d > 0.999999 ? 0f : (float)(Math.Acos(d) * 2.0 * R2D); }

		// Normalized linear interpolation along the shorter way, t clamped to [0, 1].
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			double tt = Math.Clamp(t, 0f, 1f), sb = Dot(a, b) < 0 ? -tt : tt, sa = 1 - tt;
			return Normalized(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
		}
		// Spherical interpolation along the shorter way, t clamped to [0, 1].
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			double tt = Math.Clamp(t, 0f, 1f), d = Dot(a, b), sign = 1;
			if (d < 0) { d = -d; sign = -1; }
			double sa, sb;
			if (d > 0.9995) { sa = 1 - tt; sb = tt; }
			else { double th = Math.Acos(d), st = Math.Sin(th); sa = Math.Sin((1 - tt) * th) / st; sb = Math.Sin(tt * th) / st; }
			sb *= sign;
			return Normalized(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
		}

		// The inverse rotation (conjugate over the squared norm); identity for a zero quaternion.
		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-20f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		/// <summary>
		/// This is the same formula as Unity's, but it works in double here where Unity works in
		/// float, so the last bits of a result can differ from Unity's.
		/// </summary>
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double x2 = q.x * 2.0, y2 = q.y * 2.0, z2 = q.z * 2.0;
			double xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			double wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(float)((1 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z),
				(float)((xy + wz) * v.x + (1 - (xx + zz)) * v.y + (yz - wx) * v.z),
				(float)((xz - wy) * v.x + (yz + wx) * v.y + (1 - (xx + yy)) * v.z));
		}
		// Approximate equality, as Unity: the dot product is above 1 - 1e-6 (so q and -q differ).
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString()
		{ return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
