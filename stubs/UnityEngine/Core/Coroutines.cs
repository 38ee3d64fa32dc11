// Engine stand-in (not Unity): yield instructions, Coroutine and AsyncOperation, run by the frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>
	/// Only allowSceneActivation is public here; Unity's AsyncOperation also has isDone, progress
	/// and priority.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int m_Level;
		internal string m_Scene;
		internal bool m_Done;
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Custom, Async, Nested }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Name;
		internal bool m_Done;
		internal Wait m_Wait;
		internal int m_Frame;         // frame of the last yield
		internal bool m_YieldedAtEnd; // that yield happened in the end-of-frame phase
		internal float m_Until;
		internal object m_On;         // CustomYieldInstruction, AsyncOperation or Coroutine waited on
		internal List<Coroutine> m_Waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name) { m_Owner = owner; m_Routine = routine; m_Name = name; }

		// Runs the routine up to its next yield (or its end).
		internal void Step()
		{
			while (!m_Done)
			{
				bool more;
				try { more = m_Routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(); return; }
				if (m_Done) return;
				if (!more) { Finish(); return; }
				if (!SetWait(m_Routine.Current)) return;
			}
		}

		// Records what the routine waits on; true when it can go on at once.
		bool SetWait(object y)
		{
			m_Frame = Time.frameCount; m_YieldedAtEnd = Engine.s_AtEndOfFrame; m_On = null; m_Wait = Wait.Frame;
			if (y is WaitForSeconds) { m_Wait = Wait.Seconds; m_Until = Time.time + ((WaitForSeconds)y).m_Seconds; }
			else if (y is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
			else if (y is CustomYieldInstruction) { m_Wait = Wait.Custom; m_On = y; }
			else if (y is AsyncOperation) { m_Wait = Wait.Async; m_On = y; }
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine c = y as Coroutine ?? Engine.StartCoroutine(m_Owner, (IEnumerator)y, null);
				if (c == null || c.m_Done) return true;
				m_Wait = Wait.Nested; m_On = c;
				if (c.m_Waiters == null) c.m_Waiters = new List<Coroutine>();
				c.m_Waiters.Add(this);
			}
			return false;
		}

		internal bool Ready(bool endOfFrame)
		{
			switch (m_Wait)
			{
				case Wait.Frame: return !endOfFrame && Time.frameCount > m_Frame;
				case Wait.Seconds: return !endOfFrame && Time.frameCount > m_Frame && Time.time >= m_Until;
				case Wait.EndOfFrame: return endOfFrame && !(m_YieldedAtEnd && m_Frame == Time.frameCount);
				case Wait.Custom: return !endOfFrame && !((CustomYieldInstruction)m_On).keepWaiting;
				case Wait.Async: return !endOfFrame && ((AsyncOperation)m_On).m_Done;
				default: return !endOfFrame && ((Coroutine)m_On).m_Done;
			}
		}

		void Finish()
		{
			m_Done = true;
			if (m_Waiters == null) return;
			foreach (Coroutine w in m_Waiters.ToArray())
				if (!w.m_Done && w.m_Wait == Wait.Nested && ReferenceEquals(w.m_On, this)) w.Step();
			m_Waiters = null;
		}
	}
}
