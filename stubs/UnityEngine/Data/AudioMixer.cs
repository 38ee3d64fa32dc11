// Engine stand-in (not Unity): AudioMixer, its exposed parameters as a table of floats (made by Host.MakeMixer).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> m_Params = new Dictionary<string, float>();
		internal AudioMixer(string name) { this.name = name; }

		public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
		// False (value 0) for a parameter never set.
		public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }
	}
}
