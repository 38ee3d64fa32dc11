// Engine stand-in (not Unity): Rigidbody, holding its flags; no dynamics (MovePosition just moves the transform).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		bool m_IsKinematic;
		bool m_UseGravity = true;

		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public Vector3 position { get { return transform.position; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
	}
}
