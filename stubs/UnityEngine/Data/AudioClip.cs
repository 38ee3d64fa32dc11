// Engine stand-in (not Unity): AudioClip, a named sound of a given length in seconds (made by Host.MakeClip).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length;
		internal AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public float length { get { return m_Length; } }
	}
}
