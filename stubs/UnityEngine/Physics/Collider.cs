// Engine stand-in (not Unity): Collider, seen by raycasts and triggers as a world axis-aligned box.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;
		bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				WorldBox(out min, out max);
				return new Bounds(new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f),
					new Vector3(max.x - min.x, max.y - min.y, max.z - min.z));
			}
		}

		// The world AABB; a plain Collider (e.g. added by [RequireComponent(typeof(Collider))]) is a unit box.
		internal virtual void WorldBox(out Vector3 min, out Vector3 max)
		{
			OrientedBox(Vector3.zero, new Vector3(1f, 1f, 1f), out min, out max);
		}

		// The AABB of a local box (center, size) after the transform's scale, rotation and position.
		internal void OrientedBox(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Vector3 c = t.position + r * Vector3.Scale(center, s);
			float hx = Mathf.Abs(size.x * s.x) * 0.5f, hy = Mathf.Abs(size.y * s.y) * 0.5f, hz = Mathf.Abs(size.z * s.z) * 0.5f;
			Vector3 ax = r * new Vector3(1f, 0f, 0f), ay = r * new Vector3(0f, 1f, 0f), az = r * new Vector3(0f, 0f, 1f);
			Vector3 e = new Vector3(
				Mathf.Abs(ax.x) * hx + Mathf.Abs(ay.x) * hy + Mathf.Abs(az.x) * hz,
				Mathf.Abs(ax.y) * hx + Mathf.Abs(ay.y) * hy + Mathf.Abs(az.y) * hz,
				Mathf.Abs(ax.z) * hx + Mathf.Abs(ay.z) * hy + Mathf.Abs(az.z) * hz);
			min = new Vector3(c.x - e.x, c.y - e.y, c.z - e.z);
			max = new Vector3(c.x + e.x, c.y + e.y, c.z + e.z);
		}
	}
}
