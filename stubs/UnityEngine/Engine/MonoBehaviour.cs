// Stand-in of the Unity engine API (UnityEngine.MonoBehaviour, Coroutine, YieldInstruction, WaitForSeconds...):
// scripts, coroutines and Invoke, run by the frame loop of EngineHost.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;          // what the top routine waits for
		internal float m_WaitUntil;
		internal int m_ResumeFrame;
		internal List<Coroutine> m_Waiters;

		internal bool Ready()
		{
			if (Time.frameCount < m_ResumeFrame) return false;
			if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil - 1e-5f;
			if (m_Wait is Coroutine c) return c.m_Done;
			if (m_Wait is WWW w) return w.isDone;
			return true;
		}

		// Runs the routine until its next yield; returns false once it has finished.
		internal void Advance()
		{
			m_Wait = null;
			while (m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					EngineCore.ReportException(e);
					m_Stack.Clear();
					break;
				}
				if (!more) { m_Stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator nested) { m_Stack.Push(nested); continue; }
				m_Wait = cur;
				m_ResumeFrame = Time.frameCount + 1;
				if (cur is WaitForSeconds ws) { m_WaitUntil = Time.time + ws.m_Seconds; m_ResumeFrame = Time.frameCount + 1; }
				if (cur is Coroutine || cur is WWW) m_ResumeFrame = Time.frameCount;
				if (cur is Coroutine waited && !waited.m_Done) (waited.m_Waiters ??= new List<Coroutine>()).Add(this);
				return;
			}
			Finish();
		}

		// done: a coroutine waiting on this one resumes in the same frame, as in Unity
		internal void Finish()
		{
			m_Done = true;
			m_Stack.Clear();
			if (m_Waiters == null) return;
			List<Coroutine> w = m_Waiters;
			m_Waiters = null;
			foreach (Coroutine c in w)
			{
				if (c.m_Done || c.m_Wait != this || Object.IsNull(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy) continue;
				c.Advance();
				if (c.m_Done) c.m_Owner.m_Coroutines.Remove(c);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awake;
		internal bool m_Started;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal List<EngineCore.PendingInvoke> m_Invokes = new List<EngineCore.PendingInvoke>();

		internal override void OnCloned(Dictionary<Object, Object> map)
		{
			m_Awake = false; m_Started = false;
			m_Coroutines = new List<Coroutine>();
			m_Invokes = new List<EngineCore.PendingInvoke>();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			// The owner's active state is not checked, so the routine runs to its first yield even
			// on an inactive GameObject, unlike Unity, which logs an error and starts no coroutine
			// there.
			Coroutine c = new Coroutine { m_Owner = this, m_Routine = routine };
			c.m_Stack.Push(routine);
			m_Coroutines.Add(c);
			c.Advance();
			if (c.m_Done) m_Coroutines.Remove(c);
			return c;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) Stop(c); }
		void Stop(Coroutine c) { m_Coroutines.Remove(c); c.Finish(); }
	}
}
