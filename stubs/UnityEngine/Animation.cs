// Stand-in for Unity 4's legacy UnityEngine.Animation (Animation, AnimationState, AnimationClip, AnimationEvent).
// Nothing is skinned or sampled: a clip is a length, a wrap mode and events; a playing state's time grows by
// deltaTime*speed every frame (past the clip's length too) and the clip's events call the named method on the
// object's scripts when their time is passed (once per play, or every cycle for WrapMode.Loop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal readonly AnimationClip m_Clip;
		internal bool m_Playing;

		internal AnimationState(AnimationClip clip) { m_Clip = clip; speed = 1f; }

		public float length { get { return m_Clip.length; } }
		public float time { get; set; }
		public float speed { get; set; }
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0f; }
			set { time = value * length; }
		}

		// Moves the time on and fires the events whose time lies in [old time, new time).
		internal void Advance(float dt, GameObject go)
		{
			float from = time;
			time += dt * speed;
			float to = time;
			if (to <= from) return;
			foreach (AnimationEvent e in m_Clip.m_Events.ToArray())
			{
				if (m_Clip.wrapMode == WrapMode.Loop && length > 0)
				{
					for (double k = Math.Ceiling((from - e.time) / (double)length); e.time + k * length < to && m_Playing; k++)
						World.SendMessage(go, e.functionName, e);
				}
				else if (e.time >= from && e.time < to && m_Playing)
					World.SendMessage(go, e.functionName, e);
			}
		}
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState(clip); }

		public AnimationState this[string name]
		{
			get { AnimationState s; return m_States.TryGetValue(name, out s) ? s : null; }
		}

		// Stops the other states and plays this one from the start.
		public bool Play(string animation)
		{
			AnimationState state = Get(animation);
			if (state == null) return false;
			StopAllBut(state);
			state.time = 0;
			state.m_Playing = true;
			return true;
		}

		// Plays this state (from the start unless it is already playing) and stops the others; no blending.
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = Get(animation);
			if (state == null) return;
			StopAllBut(state);
			if (!state.m_Playing) state.time = 0;
			state.m_Playing = true;
		}

		public void Stop() { StopAllBut(null); }

		AnimationState Get(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				EngineHost.Log("The animation state " + animation + " could not be played because it couldn't be found!");
			return state;
		}

		void StopAllBut(AnimationState keep)
		{
			foreach (AnimationState s in m_States.Values)
				if (s != keep) { s.m_Playing = false; s.time = 0; }
		}

		internal void Advance(float dt)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			foreach (AnimationState s in new List<AnimationState>(m_States.Values))
				if (s.m_Playing) s.Advance(dt, gameObject);
		}

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			foreach (KeyValuePair<string, AnimationState> kv in ((Animation)source).m_States)
				m_States[kv.Key] = new AnimationState(kv.Value.m_Clip);
		}
	}
}
