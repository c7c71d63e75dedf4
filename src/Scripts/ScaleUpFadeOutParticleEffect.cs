/*
 * Plays a sprite as a one-shot pop. Play snaps its scale to zero and its alpha to one. Update then
 * grows it to scale 1 over ExpandDuration, then fades alpha to zero over FadeOutDuration.
 * BirthTime is reset when growth ends, so the fade is timed from that moment. Awake hides the
 * sprite by zeroing alpha, and Stop freezes it wherever it is.
 */
using UnityEngine;

[System.Serializable]
public class ScaleUpFadeOutParticleEffect : ParticleEffect {
	public PackedSprite m_PackedSprite;

	float BirthTime;
	bool Alive;
	bool Expanding;
	public float ExpandDuration;
	public float FadeOutDuration;

	public virtual void Awake() {
		var temp_color = m_PackedSprite.renderer.material.color;
		temp_color.a = 0;
		m_PackedSprite.renderer.material.color = temp_color;
	}

	public override void Play() {
		BirthTime = Time.time;
		Expanding = Alive = true;
		var temp_Scale = m_PackedSprite.transform.localScale;
		temp_Scale.z = 0;
		m_PackedSprite.transform.localScale = temp_Scale;
		temp_Scale = m_PackedSprite.transform.localScale;
		temp_Scale.y = 0;
		m_PackedSprite.transform.localScale = temp_Scale;
		temp_Scale = m_PackedSprite.transform.localScale;
		temp_Scale.x = 0;
		m_PackedSprite.transform.localScale = temp_Scale;
		var temp_color = m_PackedSprite.renderer.material.color;
		temp_color.a = 1;
		m_PackedSprite.renderer.material.color = temp_color;
	}

	public virtual void Update() {
		if (Alive == true) {
			var timeDif = Time.time - BirthTime;
			if (Expanding == true) {
				// With ExpandDuration 0.5, after 0.25 s the ratio is 0.5 and so is the scale. Lerp
				// clamps, so scale holds at 1 after the end.
				timeDif = timeDif / ExpandDuration;
				var scale = Mathf.Lerp(0, 1, timeDif);
				var temp_Scale = m_PackedSprite.transform.localScale;
				temp_Scale.z = scale;
				m_PackedSprite.transform.localScale = temp_Scale;
				temp_Scale = m_PackedSprite.transform.localScale;
				temp_Scale.y = scale;
				m_PackedSprite.transform.localScale = temp_Scale;
				temp_Scale = m_PackedSprite.transform.localScale;
				temp_Scale.x = scale;
				m_PackedSprite.transform.localScale = temp_Scale;
				if (!(timeDif < 1)) {
					Expanding = false;
					BirthTime = Time.time;
				}
			}
			else {
				timeDif = timeDif / FadeOutDuration;
				var alpha = Mathf.Lerp(1, 0, timeDif);
				var temp_color = m_PackedSprite.renderer.material.color;
				temp_color.a = alpha;
				m_PackedSprite.renderer.material.color = temp_color;
				// Once the fade time reaches FadeOutDuration, Alive drops and Update does nothing
				// until the next Play.
				Alive = (timeDif < 1);
			}
		}
	}

	public override void Stop() {
		Alive = false;
	}
}
