// Engine stand-in (not Unity): UnityEngine.UI Graphic, MaskableGraphic, Image and Text, plain holders of color, sprite and text.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = new Color(1f, 1f, 1f, 1f);
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		// The sprite's pixel width, 0 without a sprite.
		public virtual float preferredWidth { get { return m_Sprite == null ? 0f : m_Sprite.m_Width; } }
	}

	public class Text : MaskableGraphic
	{
		string m_Text = "";
		int m_FontSize = 14;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}
}
