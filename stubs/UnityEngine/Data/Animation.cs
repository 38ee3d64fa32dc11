// Engine stand-in (not Unity): Animation (legacy) and AnimationState, a clip whose time runs with Time.time by speed, clamped to its length.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		List<AnimationState> m_States = new List<AnimationState>(); // a List of [Serializable] so that Instantiate copies the clips

		// A clip the host did not add (Host.SetAnimationClip) is made on first use with length 0.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States) if (s.m_Name == name) return s;
				AnimationState n = new AnimationState(name);
				m_States.Add(n);
				return n;
			}
		}

		internal AnimationState SetClip(string name, float length)
		{
			AnimationState s = this[name];
			s.SetLength(length);
			return s;
		}
	}

	[System.Serializable]
	public class AnimationState
	{
		internal string m_Name;
		float m_Length, m_Speed = 1f;
		float m_Time, m_At; // time at Time.time == m_At

		internal AnimationState(string name) { m_Name = name; m_At = Time.time; }

		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } set { Rebase(); m_Speed = value; } }
		public float time
		{
			get { return System.Math.Min(System.Math.Max(m_Time + (Time.time - m_At) * m_Speed, 0f), m_Length); }
			set { m_Time = System.Math.Min(System.Math.Max(value, 0f), m_Length); m_At = Time.time; }
		}

		void Rebase() { m_Time = time; m_At = Time.time; }
		internal void SetLength(float length) { Rebase(); m_Length = System.Math.Max(0f, length); }
	}
}
