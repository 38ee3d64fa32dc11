// Engine stand-in (not Unity): Canvas (its world camera) and CanvasGroup (alpha, blocksRaycasts).
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		Camera m_Camera;
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		float m_Alpha = 1f;
		bool m_BlocksRaycasts = true;
		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}
}
