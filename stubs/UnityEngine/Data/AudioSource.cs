// Engine stand-in (not Unity): AudioSource, no sound: isPlaying holds from Play until the clip's length has passed in Time.time (or until Stop; always while loop); the last one-shot is kept for the host.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		bool m_Loop;
		bool m_Playing;
		float m_StartedAt;
		internal AudioClip m_LastOneShot;

		// Changing the clip stops what was playing, as in Unity.
		public AudioClip clip { get { return m_Clip; } set { if (value != m_Clip) m_Playing = false; m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = System.Math.Min(System.Math.Max(value, 0f), 1f); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying { get { return m_Playing && m_Clip != null && (m_Loop || Time.time - m_StartedAt < m_Clip.length); } }

		public void Play() { m_Playing = true; m_StartedAt = Time.time; }
		public void Stop() { m_Playing = false; }
		// As in Unity, a one-shot leaves isPlaying as it was.
		public void PlayOneShot(AudioClip clip) { m_LastOneShot = clip; }
	}
}
