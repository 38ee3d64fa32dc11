// Engine stand-in (not Unity): Animator, a table of parameters (bools, floats, ints, triggers) and a current state that the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, float> m_Params = new Dictionary<string, float>(); // every kind as a number: bool/trigger 1 or 0 (a copy by Instantiate starts empty, as in Unity)
		float m_Speed = 1f;
		bool m_ApplyRootMotion;
		string m_State;                     // full path, e.g. "Base Layer.Idle"; null: none set
		float m_StateTime, m_StateAt, m_StateLength = 1f;

		public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }
		public float speed { get { return m_Speed; } set { m_StateTime = NormalizedTime(); m_StateAt = Time.time; m_Speed = value; } }

		public void SetBool(string name, bool value) { m_Params[name] = value ? 1f : 0f; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public void SetTrigger(string name) { m_Params[name] = 1f; }
		public void ResetTrigger(string name) { m_Params[name] = 0f; }
		public bool GetBool(string name) { return GetFloat(name) != 0f; }
		public float GetFloat(string name) { float v; return m_Params.TryGetValue(name, out v) ? v : 0f; }
		public int GetInteger(string name) { return (int)GetFloat(name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return m_State == null ? new AnimatorStateInfo() : new AnimatorStateInfo(m_State, NormalizedTime(), m_StateLength);
		}

		public bool IsInTransition(int layerIndex) { return false; }

		// Unity's hash of a state or parameter name: the CRC-32 of the string.
		public static int StringToHash(string name) { return (int)Crc32.Of(System.Text.Encoding.UTF8.GetBytes(name ?? "")); }

		// The state's time runs on with Time.time, scaled by speed (1 = one pass of the state's length).
		float NormalizedTime() { return m_State == null ? 0f : m_StateTime + (Time.time - m_StateAt) * m_Speed / m_StateLength; }

		internal void SetState(string stateName, float normalizedTime, float length)
		{
			m_State = stateName == null ? null : stateName.IndexOf('.') < 0 ? "Base Layer." + stateName : stateName;
			m_StateTime = normalizedTime; m_StateAt = Time.time; m_StateLength = length > 0f ? length : 1f;
		}

		internal bool TakeTrigger(string name)
		{
			float v;
			if (!m_Params.TryGetValue(name, out v) || v == 0f) return false;
			m_Params[name] = 0f;
			return true;
		}
	}

	public struct AnimatorStateInfo
	{
		string m_Name; // full path "Layer.State"
		float m_NormalizedTime, m_Length;

		internal AnimatorStateInfo(string fullPath, float normalizedTime, float length) { m_Name = fullPath; m_NormalizedTime = normalizedTime; m_Length = length; }

		public float length { get { return m_Length; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public int nameHash { get { return m_Name == null ? 0 : Animator.StringToHash(m_Name); } }

		// True for the state's own name or its full path, as Unity.
		public bool IsName(string name)
		{
			return m_Name != null && name != null && (name == m_Name || name == m_Name.Substring(m_Name.IndexOf('.') + 1));
		}
	}
}
