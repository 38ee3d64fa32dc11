// Engine stand-in (not Unity): AudioLowPassFilter, a holder of its cutoff frequency and resonance.
namespace UnityEngine
{
	public sealed class AudioLowPassFilter : Behaviour
	{
		float m_CutoffFrequency = 5000f, m_LowpassResonanceQ = 1f;
		public float cutoffFrequency { get { return m_CutoffFrequency; } set { m_CutoffFrequency = value; } }
		public float lowpassResonanceQ { get { return m_LowpassResonanceQ; } set { m_LowpassResonanceQ = value; } }
	}
}
