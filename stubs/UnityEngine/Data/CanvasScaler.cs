// Engine stand-in (not Unity): UnityEngine.UI CanvasScaler (reference resolution, width/height match) and GraphicRaycaster.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		float m_MatchWidthOrHeight;
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
	}

	public class GraphicRaycaster : BaseRaycaster { }
}
