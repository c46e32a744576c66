// Stand-in for the 2D Toolkit plug-in (not 2D Toolkit): sprites with a colour, and sprite
// animations whose frames advance with time, calling the event delegate on a frame marked as an
// event and the complete delegate when a clip played once ends.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dSpriteAnimationFrame
{
	public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }
	public string name;
	public float fps = 10;
	public WrapMode wrapMode = WrapMode.Loop;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	public tk2dSpriteAnimation anim;
	public int clipId;
	public bool playAutomatically;
	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;

	bool playing, paused;
	float clipTime;
	int frame = -1;

	void Start()
	{
		if (playAutomatically) Play(anim.clips[clipId].name);
	}

	/// <summary>Starts the named clip from its first frame.</summary>
	public void Play(string name)
	{
		for (int i = 0; i < anim.clips.Length; i++)
		{
			if (anim.clips[i].name != name) continue;
			clipId = i;
			clipTime = 0;
			frame = -1;
			playing = true;
			paused = false;
			EnterFrame(0);
			return;
		}
	}

	public void Pause() => paused = true;

	public bool isPlaying() => playing;

	void Update()
	{
		if (!playing || paused) return;
		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		clipTime += Time.deltaTime;
		int n = clip.frames.Length, next = (int)(clipTime * clip.fps);
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			if (n > 0) EnterFrame(next % n);
			return;
		}
		if (next < n)
		{
			EnterFrame(next);
			return;
		}
		playing = false;
		animationCompleteDelegate?.Invoke(this, clipId);
	}

	void EnterFrame(int index)
	{
		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		if (index == frame || index >= clip.frames.Length) return;
		frame = index;
		if (clip.frames[index].triggerEvent) animationEventDelegate?.Invoke(this, clip, clip.frames[index], index);
	}
}
