// Stand-in for Unity 4's UnityEngine.Behaviour and MonoBehaviour, and the yield instructions of coroutines
// (YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation).
// Instead of the native player loop: the headless engine in World.cs calls the scripts' Awake/OnEnable/Start/
// Update/LateUpdate/OnDisable by name and steps coroutines once a frame (see EngineHost.Frame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				World.Refresh(this);
			}
		}

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			m_Enabled = ((Behaviour)source).m_Enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_EnableCalled; // OnEnable ran and OnDisable has not run since
		internal bool m_Started;

		// The first step runs at once; the rest runs in the coroutine phase of the frames that follow.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				EngineHost.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			World.s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			World.StopCoroutines(this);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// A running coroutine; yielding it waits until it has finished.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		int m_ResumeFrame;
		float m_ResumeTime;
		object m_WaitingOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if (Time.s_FrameCount < m_ResumeFrame || Time.s_Time < m_ResumeTime) return false;
				if (m_WaitingOn is Coroutine) return ((Coroutine)m_WaitingOn).m_Done;
				if (m_WaitingOn is WWW) return ((WWW)m_WaitingOn).isDone;
				if (m_WaitingOn is AsyncOperation) return ((AsyncOperation)m_WaitingOn).m_IsDone;
				return true;
			}
		}

		internal void Stop() { m_Done = true; m_Stack.Clear(); }

		// Runs the routine up to its next yield (nested enumerators run as sub-coroutines).
		internal void Step()
		{
			m_WaitingOn = null;
			m_ResumeTime = 0;
			m_ResumeFrame = Time.s_FrameCount + 1;
			while (!m_Done && m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e)
				{
					World.LogException(e, m_Owner.GetType().Name + " coroutine");
					more = false;
					m_Stack.Clear();
				}
				if (m_Done) return; // stopped from inside (object deactivated or destroyed)
				if (!more) { if (m_Stack.Count > 0) m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) m_ResumeTime = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
				else if (y is Coroutine || y is WWW || y is AsyncOperation) m_WaitingOn = y;
				return;
			}
			m_Done = true;
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		public float progress { get; internal set; }
	}
}
