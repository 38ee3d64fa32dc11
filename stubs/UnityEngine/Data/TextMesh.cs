// Engine stand-in (not Unity): TextMesh, a holder of its text.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value; } }
	}
}
