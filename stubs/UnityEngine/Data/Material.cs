// Engine stand-in (not Unity): Material, named color and float properties (_Color by default) and the texture scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Vector2 m_MainTextureScale = new Vector2(1f, 1f);

		internal Material(string name) { this.name = name; m_Colors["_Color"] = new Color(1f, 1f, 1f, 1f); }

		public Material(Material source)
		{
			if (source == null) { m_Colors["_Color"] = new Color(1f, 1f, 1f, 1f); return; }
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_MainTextureScale = source.m_MainTextureScale;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureScale { get { return m_MainTextureScale; } set { m_MainTextureScale = value; } }

		/// <summary>
		/// HasProperty is true only for names that were set, copied from a source or preset as
		/// _Color. In Unity, it is true when the material's shader declares the property, whether
		/// or not it has been set.
		/// </summary>
		public bool HasProperty(string propertyName) { return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName); }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
	}
}
