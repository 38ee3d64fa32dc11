// Engine stand-in (not Unity): BoxCollider, a box of size around center in the transform's space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		Vector3 m_Center;
		Vector3 m_Size = new Vector3(1f, 1f, 1f);

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override void WorldBox(out Vector3 min, out Vector3 max) { OrientedBox(m_Center, m_Size, out min, out max); }
	}
}
