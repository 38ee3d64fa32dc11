// Engine stand-in (not Unity): Camera, its projection settings and ScreenPointToRay over Screen.width/height.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_FieldOfView = 60f;
		bool m_Orthographic;
		float m_OrthographicSize = 5f;
		float m_NearClipPlane = 0.3f;
		Color m_BackgroundColor;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }

		// The ray from the near plane through a screen point (pixels, origin bottom-left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = System.Math.Max(1, Screen.width), h = System.Math.Max(1, Screen.height), aspect = w / h;
			float vx = position.x / w * 2f - 1f, vy = position.y / h * 2f - 1f;
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 p = t.position;
			if (m_Orthographic)
			{
				Vector3 o = p + r * new Vector3(vx * m_OrthographicSize * aspect, vy * m_OrthographicSize, m_NearClipPlane);
				return new Ray(o, r * new Vector3(0f, 0f, 1f));
			}
			float tan = (float)System.Math.Tan(m_FieldOfView * 0.5 * System.Math.PI / 180.0);
			Vector3 d = r * new Vector3(vx * tan * aspect, vy * tan, 1f);
			Vector3 origin = p + d * m_NearClipPlane;
			float len = (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return new Ray(origin, new Vector3(d.x / len, d.y / len, d.z / len));
		}
	}
}
