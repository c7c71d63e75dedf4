// Stand-in for EZGUI / SpriteManager 2's sprite classes: SpriteRoot, AutoSpriteBase, PackedSprite, SuperSprite,
// UVAnimation, UVAnimation_Auto.
// Instead of building textured meshes, a sprite is a width x height rectangle centred on its object, drawn by the
// object's Renderer (added on Awake when missing; the size is copied to Renderer.size). Its colour is kept.
// Animations really play: PlayAnim shows the start frame at once, then steps one frame every 1/framerate seconds
// of unscaled (real) time, like EZGUI's animation pump; at the last frame it loops loopCycles more times
// (-1 = forever) and then does its end action (Do_Nothing keeps the last frame, Revert_To_Static drops the current
// animation, Hide disables the Renderer, Deactivate deactivates the object, Destroy destroys it).
// A sprite plays its own copies of the UVAnimation objects it is given, so clones never share frame state.
using System;
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	// Inspector: the sprite's size in local units.
	public float width = 1;
	public float height = 1;

	[SerializeField] Color m_Color = new Color(1, 1, 1, 1);

	public Color Color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	// Offset of the top-left corner from transform.position (world units).
	public Vector3 TopLeft
	{
		get { return EZGUIShared.Corner(transform, -width / 2, height / 2); }
	}

	protected virtual void Awake()
	{
		EZGUIShared.EnsureRenderer(this);
		EZGUIShared.SyncRendererSize(this, width, height);
	}

	protected virtual void OnEnable()
	{
		EZGUIShared.SyncRendererSize(this, width, height);
	}

	protected virtual void LateUpdate()
	{
		EZGUIShared.SyncRendererSize(this, width, height);
	}
}

public abstract class AutoSpriteBase : SpriteRoot
{
	int m_CurAnimIndex = -1;
	bool m_Animating;
	float m_TimeBetweenFrames = 1;
	float m_TimeSinceLastFrame;
	float m_LastStepTime;

	// The sprite's animations (PackedSprite.animations); none on controls.
	protected virtual UVAnimation_Auto[] Animations
	{
		get { return null; }
		set { }
	}

	public void PlayAnim(int index)
	{
		PlayAnim(index, 0);
	}

	public void PlayAnim(int index, int frame)
	{
		UVAnimation_Auto[] animations = OwnAnimations();
		if (animations == null || index < 0 || index >= animations.Length || animations[index] == null)
		{
			Debug.LogError("ERROR: Animation index " + index + " is out of bounds on sprite \"" + name + "\"!");
			return;
		}
		Play(index, frame);
	}

	public void PlayAnim(string name)
	{
		PlayAnim(name, 0);
	}

	public void PlayAnim(string name, int frame)
	{
		UVAnimation_Auto[] animations = OwnAnimations();
		if (animations != null)
		{
			for (int i = 0; i < animations.Length; i++)
			{
				if (animations[i] != null && animations[i].name == name)
				{
					Play(i, frame);
					return;
				}
			}
		}
		Debug.LogWarning("Could not find animation \"" + name + "\" on sprite \"" + this.name + "\"");
	}

	public void PauseAnim()
	{
		m_Animating = false;
	}

	public UVAnimation GetCurAnim()
	{
		UVAnimation_Auto[] animations = Animations;
		if (m_CurAnimIndex < 0 || animations == null || m_CurAnimIndex >= animations.Length)
			return null;
		return animations[m_CurAnimIndex];
	}

	void Play(int index, int frame)
	{
		UVAnimation anim = Animations[index];
		m_CurAnimIndex = index;
		anim.Restart(frame);
		m_TimeBetweenFrames = anim.framerate > 0 ? 1 / anim.framerate : 1;
		m_TimeSinceLastFrame = 0;
		m_LastStepTime = Time.realtimeSinceStartup;
		// As in EZGUI: a single frame with nothing to do at the end, or a zero framerate, does not animate.
		m_Animating = anim.framerate > 0 && (anim.GetFrameCount() > 1 || anim.onAnimEnd != UVAnimation.ANIM_END_ACTION.Do_Nothing);
	}

	// Replaces the animations array by this sprite's own copies the first time they are not yet its own.
	UVAnimation_Auto[] OwnAnimations()
	{
		UVAnimation_Auto[] animations = Animations;
		if (animations == null)
			return null;
		bool own = true;
		foreach (UVAnimation_Auto anim in animations)
		{
			if (anim != null && !ReferenceEquals(anim.m_Owner, this))
				own = false;
		}
		if (own)
			return animations;
		UVAnimation_Auto[] copies = new UVAnimation_Auto[animations.Length];
		for (int i = 0; i < animations.Length; i++)
			copies[i] = animations[i] == null ? null : (UVAnimation_Auto)animations[i].CopyFor(this);
		Animations = copies;
		return copies;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Time spent inactive does not count.
		m_LastStepTime = Time.realtimeSinceStartup;
	}

	protected virtual void Update()
	{
		if (!m_Animating)
			return;
		float now = Time.realtimeSinceStartup;
		m_TimeSinceLastFrame += now - m_LastStepTime;
		m_LastStepTime = now;
		UVAnimation anim = GetCurAnim();
		if (anim == null)
		{
			m_Animating = false;
			return;
		}
		// A small tolerance so that frame steps of exactly 1/framerate are not lost to float rounding.
		while (m_Animating && m_TimeSinceLastFrame >= m_TimeBetweenFrames - 1e-4f)
		{
			m_TimeSinceLastFrame -= m_TimeBetweenFrames;
			if (!anim.NextFrame())
			{
				m_Animating = false;
				m_TimeSinceLastFrame = 0;
				EndAnim(anim);
			}
		}
	}

	void EndAnim(UVAnimation anim)
	{
		switch (anim.onAnimEnd)
		{
			case UVAnimation.ANIM_END_ACTION.Revert_To_Static:
				m_CurAnimIndex = -1;
				break;
			case UVAnimation.ANIM_END_ACTION.Hide:
				if (renderer != null)
					renderer.enabled = false;
				break;
			case UVAnimation.ANIM_END_ACTION.Deactivate:
				gameObject.SetActive(false);
				break;
			case UVAnimation.ANIM_END_ACTION.Destroy:
				Destroy(gameObject);
				break;
		}
	}
}

public class PackedSprite : AutoSpriteBase
{
	// Inspector: the sprite's animations.
	public UVAnimation_Auto[] animations = new UVAnimation_Auto[0];

	protected override UVAnimation_Auto[] Animations
	{
		get { return animations; }
		set { animations = value; }
	}
}

// A sprite made of several PackedSprites; the game only looks it up by type.
public class SuperSprite : MonoBehaviour
{
}

[Serializable]
public class UVAnimation
{
	public enum ANIM_END_ACTION
	{
		Do_Nothing,
		Revert_To_Static,
		Hide,
		Deactivate,
		Destroy
	}

	// Inspector: name, number of frames, frames per second, extra loops (0 = play once, -1 = loop forever),
	// what to do when the animation ends.
	public string name;
	public int frameCount = 1;
	public float framerate = 15;
	public int loopCycles;
	public ANIM_END_ACTION onAnimEnd;

	[NonSerialized] internal AutoSpriteBase m_Owner;
	[NonSerialized] int m_CurFrame;
	[NonSerialized] int m_NumLoops;

	public int GetCurPosition()
	{
		return m_CurFrame;
	}

	public int GetFrameCount()
	{
		return frameCount;
	}

	internal UVAnimation CopyFor(AutoSpriteBase owner)
	{
		UVAnimation copy = (UVAnimation)MemberwiseClone();
		copy.m_Owner = owner;
		return copy;
	}

	internal void Restart(int frame)
	{
		m_NumLoops = 0;
		m_CurFrame = Math.Max(0, Math.Min(frame, frameCount - 1));
	}

	// Steps to the next frame; false when the animation is over (its last loop has shown its last frame).
	internal bool NextFrame()
	{
		if (frameCount < 1)
			return false;
		if (m_CurFrame + 1 < frameCount)
		{
			m_CurFrame++;
			return true;
		}
		if (loopCycles != -1 && m_NumLoops + 1 > loopCycles)
			return false;
		m_NumLoops++;
		m_CurFrame = 0;
		return true;
	}
}

[Serializable]
public class UVAnimation_Auto : UVAnimation
{
}
