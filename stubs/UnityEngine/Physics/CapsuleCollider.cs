// Engine stand-in (not Unity): CapsuleCollider, seen as the box around it (direction 0/1/2 = X/Y/Z axis).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;
		float m_Height = 2f;
		int m_Direction = 1;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			float d = Mathf.Abs(m_Radius) * 2f, h = System.Math.Max(Mathf.Abs(m_Height), d);
			Vector3 size = m_Direction == 0 ? new Vector3(h, d, d) : m_Direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
			OrientedBox(m_Center, size, out min, out max);
		}
	}
}
