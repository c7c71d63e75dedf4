// Stand-in for Unity 4's UnityEngine.AudioSource and AudioClip.
// No sound is made: a clip is only a length; a source "plays" by moving its time on by the unscaled frame time
// times its pitch and stops once the clip's length is passed, or starts the clip again when it loops (one-shots
// stop, each on its own). A source set to play on awake plays from the frame it is enabled and active.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		bool m_On; // enabled and active at the last frame
		readonly List<float> m_OneShots = new List<float>(); // time left of each one-shot

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }

		public bool isPlaying { get { return (m_Playing || m_OneShots.Count > 0) && enabled && gameObject.activeInHierarchy; } }

		public void Play()
		{
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			m_Playing = true;
			time = 0;
		}

		public void Stop()
		{
			m_Playing = false;
			time = 0;
			m_OneShots.Clear();
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null && enabled && gameObject.activeInHierarchy) m_OneShots.Add(clip.length);
		}

		internal void Advance(float unscaledDt)
		{
			bool on = enabled && gameObject.activeInHierarchy;
			if (on && !m_On && playOnAwake) Play();
			m_On = on;
			if (!on) return;
			float step = unscaledDt * pitch;
			if (m_Playing)
			{
				time += step;
				if (clip != null && loop && clip.length > 0) time %= clip.length;
				else if (clip == null || time >= clip.length) { m_Playing = false; time = 0; }
			}
			for (int i = m_OneShots.Count - 1; i >= 0; i--)
				if ((m_OneShots[i] -= step) <= 0) m_OneShots.RemoveAt(i);
		}

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			AudioSource s = (AudioSource)source;
			clip = s.clip;
			volume = s.volume;
			pitch = s.pitch;
			loop = s.loop;
			playOnAwake = s.playOnAwake;
		}
	}
}
