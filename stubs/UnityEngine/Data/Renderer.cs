// Engine stand-in (not Unity): Renderer, MeshRenderer and SpriteRenderer, plain holders of enabled, material and color.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Material;
		int m_InstanceFor; // instance id of the renderer that made m_Material its own copy (0: shared)

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Material; } }

		// As Unity: the first read copies the shared material, so changes reach this renderer only.
		public Material material
		{
			get
			{
				if (m_InstanceFor != GetInstanceID())
				{
					m_Material = m_Material == null ? new Material("Default-Material (Instance)") : new Material(m_Material) { name = m_Material.name + " (Instance)" };
					m_InstanceFor = GetInstanceID();
				}
				return m_Material;
			}
			set { m_Material = value; m_InstanceFor = 0; }
		}

		// The world box of a unit cube mesh under the transform (scale up the parent chain, rotation, position).
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				Quaternion r = t.rotation;
				float x = 0f, y = 0f, z = 0f;
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = r * new Vector3(((i & 1) - 0.5f) * s.x, (((i >> 1) & 1) - 0.5f) * s.y, (((i >> 2) & 1) - 0.5f) * s.z);
					x = System.Math.Max(x, System.Math.Abs(c.x)); y = System.Math.Max(y, System.Math.Abs(c.y)); z = System.Math.Max(z, System.Math.Abs(c.z));
				}
				return new Bounds(t.position, new Vector3(2f * x, 2f * y, 2f * z));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		Color m_Color = new Color(1f, 1f, 1f, 1f);
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
}
