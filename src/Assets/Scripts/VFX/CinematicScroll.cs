/*
 * Plays a scroll cinematic as a frame-driven state machine. Show resets the scroll to a closed,
 * zero-scale pose and arms a delay. Update then advances one state at a time: it spins the scroll
 * in, unrolls it and plays a voice clip. After that it either hands off to Game.SkipCinematic, or
 * rolls the scroll up and spins it away before Game.EndEnding. m_fTime is the one timer shared by
 * every timed state and is reset on most transitions. Stop clears m_bActive, which holds the delay
 * and freezes every state from Open onward, while Spin and Wait still run to completion.
 */
using UnityEngine;

[System.Serializable]
public class CinematicScroll : MonoBehaviour
{
	/// <summary>
	/// FadeOut has no branch in Update, so once it is reached the scroll stops changing; both
	/// sequences end there.
	/// </summary>
	public enum State
	{
		Delay,
		Spin,
		Wait,
		Open,
		Voice,
		WaitFadeOut,
		FadeOut,
		WaitClose,
		Close,
		SpinAway,
	}
	
	/// <summary>
	/// Chosen in Show and read in the Voice state: OpenAndFade goes through WaitFadeOut to
	/// SkipCinematic, while OpenAndClose rolls up and spins away.
	/// </summary>
	public enum Type
	{
		OpenAndFade,
		OpenAndClose
	}
	
	[System.NonSerialized]
	public static float ScaleDuration = 0.6f;
	[System.NonSerialized]
	public static float WaitDuration = 0.3f;
	[System.NonSerialized]
	public static float OpenDuration = 0.3f;
	[System.NonSerialized]
	public static float WaitFadeOutDuration = 0.5f;
	[System.NonSerialized]
	public static float WaitCloseDuration = 0.5f;
	/// <summary>
	/// Local y of the top roller when closed; the bottom roller uses the negated value, so the two
	/// sit symmetric about the centre.
	/// </summary>
	[System.NonSerialized]
	public static float ClosedScrollPos = 0.02f;
	   float m_fTime;
	   State m_eState;
	public SpriteText m_Text;
	public Transform m_TopScroll;
	public Transform m_BottomScroll;
	public UIScrollList m_List;
	   /// <summary>
	   /// Screen-space y of the list's full viewable height, captured in Awake; half of it is the
	   /// pixel height the list reaches when fully open.
	   /// </summary>
	   float m_fBasePixelHeight;
	   /// <summary>
	   /// Top roller's authored open y, read in Awake. Show activates the object before moving the
	   /// roller to ClosedScrollPos, and first activation runs Awake, so the open pose is captured
	   /// before it is overwritten.
	   /// </summary>
	   float m_fBaseScrollPos;
	   AudioClip m_Voice;
	   float m_fDelay;
	   bool m_bActive;
	   Type m_eType;
	public virtual void Awake ()
	{
		m_fBasePixelHeight = Game.Instance.m_Camera2D.WorldToScreenPoint (new Vector3 (0, m_List.viewableArea.y, 0)).y;
		m_fBaseScrollPos = m_TopScroll.localPosition.y;
	}
	public virtual void Update ()
	{
		if (m_eState == State.Delay) {
			// Clamping with Mathf.Min makes the timer land exactly on the duration, which is why
			// this and the later exact equality tests do fire.
			m_fTime = Mathf.Min (m_fTime + Time.deltaTime, m_fDelay);
			if (m_bActive && m_fTime == m_fDelay) {
				m_eState = State.Spin;
				m_fTime = 0;
				Game.Instance.PlayScrollSpinSound ();
			}
		} else {
			if (m_eState == State.Spin) {
				m_fTime = Mathf.Min (m_fTime + Time.deltaTime, ScaleDuration);
				float lerp = m_fTime / ScaleDuration;
				transform.localScale = new Vector3 (lerp, transform.localScale.y, transform.localScale.z);
				transform.localScale = new Vector3 (transform.localScale.x, lerp, transform.localScale.z);
				// Three full turns the negative way over the spin; at lerp 0.5 the z angle is -540
				// degrees.
				float rot = lerp * 3 * -360;
				Quaternion rotationQuaternion = transform.rotation;
				Vector3 rotationEuler = rotationQuaternion.eulerAngles;
				rotationEuler.z = rot;
				rotationQuaternion.eulerAngles = rotationEuler;
				transform.rotation = rotationQuaternion;

				if (lerp == 1) {
					m_eState = State.Wait;
					m_fTime = 0;
				}
			} else {
				if (m_eState == State.Wait) {
					m_fTime = Mathf.Min (m_fTime + Time.deltaTime, WaitDuration);
					if (m_fTime == WaitDuration) {
						Game.Instance.PlayPaperSound ();
						m_eState = State.Open;
						m_fTime = 0;
					}
				} else {
					if (m_bActive) {
						if (m_eState == State.Open) {
							m_fTime = Mathf.Min (m_fTime + Time.deltaTime, OpenDuration);
							float lerp = m_fTime / OpenDuration;
							// Example: with m_fBasePixelHeight 400 and m_fTime 0.15 of 0.3, lerp
							// is 0.5, the list shows (int)(0.5*400/2) = 100 pixels, and the
							// rollers sit halfway between closed and open.
							m_List.SetViewableAreaPixelDimensions (Game.Instance.m_Camera2D, 1000, (int)(lerp * m_fBasePixelHeight / 2));
							float pos = Mathf.Lerp (ClosedScrollPos, m_fBaseScrollPos, lerp);
							Vector3 localPosition = m_TopScroll.localPosition;
							localPosition.y = pos;
							m_TopScroll.localPosition = localPosition;
							pos = Mathf.Lerp (-ClosedScrollPos, -m_fBaseScrollPos, lerp);
							localPosition = m_BottomScroll.localPosition;
							localPosition.y = pos;
							m_BottomScroll.localPosition = localPosition;
							// m_fTime is not reset here because Voice ignores it, and the next
							// transition resets it.
							if (lerp == 1) {
								Game.Instance.PlayCinematicVoice (m_Voice);
								m_eState = State.Voice;
							}
						} else {
							if (m_eState == State.Voice) {
								// Waits on the shared voice source rather than a timer, so the
								// scroll stays open for as long as the clip plays.
								if (!Game.Instance.m_CinematicVoiceSource.isPlaying) {
									m_eState = m_eType == Type.OpenAndFade ? State.WaitFadeOut : State.WaitClose;
									m_fTime = 0;
								}
							} else {
								if (m_eState == State.WaitFadeOut) {
									m_fTime = Mathf.Min (m_fTime + Time.deltaTime, WaitFadeOutDuration);
									if (m_fTime == WaitFadeOutDuration) {
										m_eState = State.FadeOut;
										m_fTime = 0;
										Game.Instance.SkipCinematic ();
									}
								} else {
									if (m_eState == State.WaitClose) {
										m_fTime = Mathf.Min (m_fTime + Time.deltaTime, WaitCloseDuration);
										if (m_fTime == WaitCloseDuration) {
											m_eState = State.Close;
											Game.Instance.PlayPaperSound ();
											m_fTime = 0;
										}
									} else {
										if (m_eState == State.Close) {
											m_fTime = Mathf.Min (m_fTime + Time.deltaTime, OpenDuration);
											// Mirrors Open with lerp running from 1 to 0 over the
											// same OpenDuration.
											float lerp = 1 - m_fTime / OpenDuration;
											m_List.SetViewableAreaPixelDimensions (Game.Instance.m_Camera2D, 1000, (int)(lerp * m_fBasePixelHeight / 2));
											float pos = Mathf.Lerp (ClosedScrollPos, m_fBaseScrollPos, lerp);
											Vector3 localPosition = m_TopScroll.localPosition;
											localPosition.y = pos;
											m_TopScroll.localPosition = localPosition;
											pos = Mathf.Lerp (-ClosedScrollPos, -m_fBaseScrollPos, lerp);
											localPosition = m_BottomScroll.localPosition;
											localPosition.y = pos;
											m_BottomScroll.localPosition = localPosition;
											if (lerp == 0) {
												m_eState = State.SpinAway;
												Game.Instance.PlayScrollSpinSound ();
												m_fTime = 0;
											}
										} else {
											if (m_eState == State.SpinAway) {
												m_fTime = Mathf.Min (m_fTime + Time.deltaTime, ScaleDuration);
												float lerp = 1 - m_fTime / ScaleDuration;
												transform.localScale = new Vector3 (lerp, transform.localScale.y, transform.localScale.z);
												transform.localScale = new Vector3 (transform.localScale.x, lerp, transform.localScale.z);
												// Starts at 1080 degrees, which is the same pose as
												// the -1080 that Spin ends on, and unwinds to 0
												// while the scroll shrinks.
												float rot = lerp * 3 * 360;
												Quaternion rotationQuaternion = transform.rotation;
												Vector3 rotationEuler = rotationQuaternion.eulerAngles;
												rotationEuler.z = rot;
												rotationQuaternion.eulerAngles = rotationEuler;
												transform.rotation = rotationQuaternion;

												if (lerp == 0) {
													m_eState = State.FadeOut;
													m_fTime = 0;
													Game.Instance.EndEnding ();
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts a sequence by resetting time, state, scale, rotation, list height and roller
	/// positions, so calling it again mid-sequence restarts from Delay.
	/// </summary>
	public virtual void Show (string szText, AudioClip voice, float fDelay, Type eType)
	{
		gameObject.SetActive (true);
		m_Text.Text = szText;
		m_List.SetViewableAreaPixelDimensions (Game.Instance.m_Camera2D, 1000, 0);
		Vector3 localPosition = m_TopScroll.localPosition;
		localPosition.y = ClosedScrollPos;
		m_TopScroll.localPosition = localPosition;
		localPosition = m_BottomScroll.localPosition;
		localPosition.y = -ClosedScrollPos;
		m_BottomScroll.localPosition = localPosition;
		// Zero scale on both axes hides the scroll until Spin grows it.
		transform.localScale = new Vector3 (0, transform.localScale.y, transform.localScale.z);
		transform.localScale = new Vector3 (transform.localScale.x, 0, transform.localScale.z);
		Quaternion rotationQuaternion = transform.rotation;
		Vector3 rotationEuler = rotationQuaternion.eulerAngles;
		rotationEuler.z = 0;
		rotationQuaternion.eulerAngles = rotationEuler;
		transform.rotation = rotationQuaternion;
		m_fTime = 0;
		m_eState = State.Delay;
		m_fDelay = fDelay;
		m_Voice = voice;
		m_bActive = true;
		m_eType = eType;
	}

	/// <summary>
	/// Only clears the flag; the scroll keeps its current pose and stays visible.
	/// </summary>
	public virtual void Stop ()
	{
		m_bActive = false;
	}
}
