// Engine stand-in (not Unity): ParticleSystem, no particles: it keeps whether emission is on.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_EnableEmission = true;

		public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
		public void Play() { }
		public void Emit(int count) { }
	}
}
