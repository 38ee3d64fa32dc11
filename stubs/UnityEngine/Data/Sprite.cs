// Engine stand-in (not Unity): Sprite, an image asset with a pixel size (made by Host.MakeSprite).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal float m_Width;
		internal Sprite(string name, float width, float height) { this.name = name; m_Width = width; }
	}
}
