// Engine stand-in (not Unity): Rigidbody, holding its flags and its fall speed under gravity (Physics moves it); MovePosition just moves the transform.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		bool m_IsKinematic;
		bool m_UseGravity = true;
		internal float m_FallSpeed;

		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public Vector3 position { get { return transform.position; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
	}
}
