// Engine stand-in (not Unity): UnityEngine.UI Selectable, Button (onClick, where the scene wires its handler) and Slider (value kept within m_MinValue..m_MaxValue, 0..1 unless the scene sets them; a change calls onValueChanged, where the scene wires its handler).
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_MinValue = 0f, m_MaxValue = 1f, m_Value;
		SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } }
		public virtual float value
		{
			get { return m_Value; }
			set
			{
				float v = System.Math.Min(System.Math.Max(value, m_MinValue), m_MaxValue);
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction m_Calls;
		public void AddListener(UnityAction call) { m_Calls += call; }
		public void Invoke() { if (m_Calls != null) m_Calls(); }
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> m_Calls;
		public void AddListener(UnityAction<T0> call) { m_Calls += call; }
		public void Invoke(T0 arg0) { if (m_Calls != null) m_Calls(arg0); }
	}
}
