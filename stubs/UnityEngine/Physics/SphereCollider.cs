// Engine stand-in (not Unity): SphereCollider, seen as the world box around the scaled sphere.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		/// <summary>
		/// A box around the sphere; Unity tests contacts against the sphere itself.
		/// </summary>
		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float r = Mathf.Abs(m_Radius) * System.Math.Max(Mathf.Abs(s.x), System.Math.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 c = transform.position + transform.rotation * Vector3.Scale(m_Center, s);
			min = new Vector3(c.x - r, c.y - r, c.z - r);
			max = new Vector3(c.x + r, c.y + r, c.z + r);
		}
	}
}
