// Engine stand-in (not Unity): ParticleSystem, no particles: it keeps whether it plays and whether emission is on.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing, m_EnableEmission = true;

		public bool isPlaying { get { return m_Playing; } }
		public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
		public void Play() { m_Playing = true; }
		public void Emit(int count) { }
	}
}
