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
		var temp_float = 0;
		temp_color.a = temp_float;
		m_PackedSprite.renderer.material.color = temp_color;
	}

	public override void Play() {
		BirthTime = Time.time;
		Expanding = Alive = true;
		var initializer_6 = 0;
		var temp_Scale = m_PackedSprite.transform.localScale;
		var temp_float = 0;
		temp_Scale.z = temp_float;
		m_PackedSprite.transform.localScale = temp_Scale;
		var temp_int = initializer_6;
		temp_Scale = m_PackedSprite.transform.localScale;
		var temp_float_6 = temp_int;
		temp_Scale.y = temp_float_6;
		m_PackedSprite.transform.localScale = temp_Scale;
		var temp_int_2 = temp_int;
		temp_Scale = m_PackedSprite.transform.localScale;
		var temp_float_12 = temp_int_2;
		temp_Scale.x = temp_float_12;
		m_PackedSprite.transform.localScale = temp_Scale;
		var temp_int_3 = 1;
		var temp_color = m_PackedSprite.renderer.material.color;
		var temp_float_18 = temp_int_3;
		temp_color.a = temp_float_18;
		m_PackedSprite.renderer.material.color = temp_color;
	}

	public virtual void Update() {
		if (Alive == true) {
			var timeDif = Time.time - BirthTime;
			if (Expanding == true) {
				timeDif = timeDif / ExpandDuration;
				var temp_float = Mathf.Lerp(0, 1, timeDif);
				var temp_Scale = m_PackedSprite.transform.localScale;
				var temp_float_6 = temp_float;
				temp_Scale.z = temp_float_6;
				m_PackedSprite.transform.localScale = temp_Scale;
				var temp_float_2 = temp_float;
				temp_Scale = m_PackedSprite.transform.localScale;
				var temp_float_12 = temp_float_2;
				temp_Scale.y = temp_float_12;
				m_PackedSprite.transform.localScale = temp_Scale;
				var temp_float_3 = temp_float_2;
				temp_Scale = m_PackedSprite.transform.localScale;
				var temp_float_18 = temp_float_3;
				temp_Scale.x = temp_float_18;
				m_PackedSprite.transform.localScale = temp_Scale;
				if (!(timeDif < 1)) {
					Expanding = false;
					BirthTime = Time.time;
				}
			}
			else {
				timeDif = timeDif / FadeOutDuration;
				var temp_float_4 = Mathf.Lerp(1, 0, timeDif);
				var temp_color = m_PackedSprite.renderer.material.color;
				var temp_float_24 = temp_float_4;
				temp_color.a = temp_float_24;
				m_PackedSprite.renderer.material.color = temp_color;
				Alive = (timeDif < 1);
			}
		}
	}

	public override void Stop() {
		Alive = false;
	}
}
