// Stand-in for the 2D Toolkit plug-in (tk2d): sprites keep the sprite name set on them, text meshes
// keep their text, the animator runs clips by name. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int SortingOrder;
	/// <summary>The sprite shown (inspector data, or the last SetSprite).</summary>
	public string spriteName = "";

	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }
	public tk2dSpriteDefinition GetCurrentSpriteDef() { return CurrentSprite; }
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
	/// <summary>The text as set, inline colour codes (^g…) included.</summary>
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
}

public class tk2dTileMap : MonoBehaviour
{
	public int width = 128;
	public int height = 128;
}

public class tk2dCamera : MonoBehaviour
{
	/// <summary>The view in world units about the camera, as big as its Camera's view.</summary>
	public Rect NativeScreenExtents
	{
		get
		{
			var camera = GetComponent<Camera>();
			Vector2 size = camera != null ? camera.viewSize : new Vector2(20f, 11.25f);
			var r = new Rect(0, 0, size.x, size.y);
			r.center = transform.position;
			return r;
		}
	}
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }
	public string name;
	public int frameCount = 1;
	public float fps = 12f;
	public WrapMode wrapMode = WrapMode.Once;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>The clips described (inspector data); a clip nobody described is one frame at 12 fps.</summary>
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
	tk2dSpriteAnimationClip current;
	float clipTime;
	bool playing;

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
	public int CurrentFrame { get; private set; }
	public bool Playing { get { return playing; } }

	tk2dSpriteAnimationClip Clip(string name)
	{
		foreach (var c in clips) if (c.name == name) return c;
		var clip = new tk2dSpriteAnimationClip { name = name };
		clips.Add(clip);
		return clip;
	}

	public void Play(string name)
	{
		var clip = Clip(name);
		if (clip == current && playing) return;
		PlayFrom(clip, 0);
	}
	public void Play() { if (current != null && !playing) PlayFrom(current, 0); }
	public void PlayFromFrame(int frame) { if (current != null) PlayFrom(current, frame); }
	public void PlayFromFrame(string name, int frame) { PlayFrom(Clip(name), frame); }
	public void Stop() { playing = false; }
	public bool IsPlaying(string name) { return playing && current != null && current.name == name; }

	void PlayFrom(tk2dSpriteAnimationClip clip, int frame)
	{
		current = clip;
		CurrentFrame = Mathf.Clamp(frame, 0, clip.frameCount - 1);
		clipTime = CurrentFrame / clip.fps;
		playing = true;
	}

	void Update()
	{
		if (!playing || current == null) return;
		clipTime += Time.deltaTime;
		int frame = Mathf.FloorToInt(clipTime * current.fps);
		if (frame >= current.frameCount)
		{
			if (current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
				frame %= current.frameCount;
			else
			{
				frame = current.frameCount - 1;
				playing = false;
			}
		}
		CurrentFrame = frame;
	}
}
