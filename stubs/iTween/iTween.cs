// Stand-in for iTween (Bob Berkebile's tweening library), for the tweens the game starts.
// Works like the real one in a smaller way: each call adds an iTween component to the target that, in its Update,
// moves the value from start to end over "time" seconds of scaled time (Time.deltaTime) along the ease, writes the
// end value on the last step and removes itself. MoveTo/MoveBy/MoveFrom tween the position ("islocal": the local
// position), ScaleFrom the local scale, AudioTo the volume of the target's AudioSource. The *From calls jump to the
// given value at once and tween back to the current one. Keys: "x", "y", "z", "position", "islocal", "time"
// (default 1 s), "easetype" (default linear), "volume"; numbers may be int or float. As in iTween, a new tween of
// the same kind (move, scale, audio) on a target stops the running one, unless it is identical, then it is dropped.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		linear
	}

	enum Kind
	{
		Move,
		Scale,
		Audio
	}

	// Tweens started and not yet over, to find the one a new tween of the same kind replaces.
	static readonly List<iTween> s_Running = new List<iTween>();

	Kind m_Kind;
	string m_Method;
	Hashtable m_Args;
	bool m_Local;
	Vector3 m_From;
	Vector3 m_To;
	AudioSource m_Audio;
	float m_Duration;
	float m_Elapsed;
	EaseType m_Ease;
	bool m_Running;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length; i += 2)
			table.Add(args[i], args[i + 1]);
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = GetBool(args, "islocal");
		Vector3 current = GetPosition(target.transform, local);
		Vector3 to = args.Contains("position") ? (Vector3)args["position"] : ReplaceAxes(current, args);
		Launch(target, Kind.Move, "MoveTo", args, local, current, to, null);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		bool local = GetBool(args, "islocal");
		Vector3 current = GetPosition(target.transform, local);
		Vector3 amount = new Vector3(GetFloat(args, "x", 0), GetFloat(args, "y", 0), GetFloat(args, "z", 0));
		Launch(target, Kind.Move, "MoveBy", args, local, current, current + amount, null);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		bool local = GetBool(args, "islocal");
		Vector3 current = GetPosition(target.transform, local);
		Vector3 from = args.Contains("position") ? (Vector3)args["position"] : ReplaceAxes(current, args);
		Launch(target, Kind.Move, "MoveFrom", args, local, from, current, null);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 current = target.transform.localScale;
		Launch(target, Kind.Scale, "ScaleFrom", args, true, ReplaceAxes(current, args), current, null);
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		AudioSource source = target.GetComponent(typeof(AudioSource)) as AudioSource;
		if (source == null)
		{
			Debug.LogError("iTween Error: AudioTo requires an AudioSource.");
			return;
		}
		Vector3 from = new Vector3(source.volume, 0, 0);
		Vector3 to = new Vector3(GetFloat(args, "volume", source.volume), 0, 0);
		Launch(target, Kind.Audio, "AudioTo", args, false, from, to, source);
	}

	static void Launch(GameObject target, Kind kind, string method, Hashtable args, bool local, Vector3 from, Vector3 to, AudioSource audio)
	{
		s_Running.RemoveAll(t => t == null || !t.m_Running);
		foreach (iTween other in s_Running.ToArray())
		{
			if (other.gameObject != target || other.m_Kind != kind)
				continue;
			if (other.m_Method == method && SameArgs(other.m_Args, args))
				return;
			other.Stop();
		}

		iTween tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_Method = method;
		tween.m_Args = args;
		tween.m_Local = local;
		tween.m_From = from;
		tween.m_To = to;
		tween.m_Audio = audio;
		tween.m_Duration = GetFloat(args, "time", 1);
		tween.m_Ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.m_Running = true;
		s_Running.Add(tween);

		tween.Apply(0);
		if (tween.m_Duration <= 0)
			tween.Finish();
	}

	void Update()
	{
		if (!m_Running)
		{
			// A copy made by Instantiate of a running tween: Unity would not copy its state either.
			Destroy(this);
			return;
		}
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed >= m_Duration)
			Finish();
		else
			Apply(m_Elapsed / m_Duration);
	}

	void Finish()
	{
		Apply(1);
		Stop();
	}

	void Stop()
	{
		m_Running = false;
		s_Running.Remove(this);
		Destroy(this);
	}

	void Apply(float percentage)
	{
		Vector3 value = new Vector3(
			Ease(m_Ease, m_From.x, m_To.x, percentage),
			Ease(m_Ease, m_From.y, m_To.y, percentage),
			Ease(m_Ease, m_From.z, m_To.z, percentage));
		switch (m_Kind)
		{
			case Kind.Move:
				if (m_Local)
					transform.localPosition = value;
				else
					transform.position = value;
				break;
			case Kind.Scale:
				transform.localScale = value;
				break;
			case Kind.Audio:
				if (m_Audio != null)
					m_Audio.volume = value.x;
				break;
		}
	}

	static float Ease(EaseType ease, float start, float end, float value)
	{
		end -= start;
		switch (ease)
		{
			case EaseType.easeInQuad:
				return end * value * value + start;
			case EaseType.easeOutQuad:
				return -end * value * (value - 2) + start;
			case EaseType.easeInOutQuad:
				value /= 0.5f;
				if (value < 1)
					return end / 2 * value * value + start;
				value--;
				return -end / 2 * (value * (value - 2) - 1) + start;
			default:
				return start + end * value;
		}
	}

	static Vector3 GetPosition(Transform transform, bool local)
	{
		return local ? transform.localPosition : transform.position;
	}

	static Vector3 ReplaceAxes(Vector3 value, Hashtable args)
	{
		return new Vector3(GetFloat(args, "x", value.x), GetFloat(args, "y", value.y), GetFloat(args, "z", value.z));
	}

	static float GetFloat(Hashtable args, string key, float defaultValue)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	static bool GetBool(Hashtable args, string key)
	{
		return args.Contains(key) && (bool)args[key];
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
			return false;
		foreach (DictionaryEntry entry in b)
		{
			if (!a.Contains(entry.Key) || !Equals(a[entry.Key], entry.Value))
				return false;
		}
		return true;
	}
}
