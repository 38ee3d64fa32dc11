// Engine stand-in (not Unity): UnityEngine.UI Selectable, Button and Slider (value kept within m_MinValue..m_MaxValue, 0..1 unless the scene sets them).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		float m_MinValue = 0f, m_MaxValue = 1f, m_Value;
		public virtual float value { get { return m_Value; } set { m_Value = System.Math.Min(System.Math.Max(value, m_MinValue), m_MaxValue); } }
	}
}
