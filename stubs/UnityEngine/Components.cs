// Stand-in for the Unity engine's sound and picture components: AudioSource, AudioMixer, Renderer,
// Camera, Animator, Animation and ParticleSystem. Sound and picture are recorded, never output.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Length in seconds (stand-in default 1).</summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, panStereo;
		public bool loop, ignoreListenerPause, bypassEffects, bypassListenerEffects;
		/// <summary>Every clip started on this source, in order (stand-in record).</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		bool playing;
		float startedAt, startTime;

		public void Play()
		{
			playing = clip != null;
			startedAt = Time.realtimeSinceStartup;
			startTime = 0f;
			if (clip != null) played.Add(clip);
		}
		public void Stop() { playing = false; }
		/// <summary>
		/// volumeScale is ignored and the shot is only recorded in played; Unity scales the shot's
		/// volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { if (oneShot != null) played.Add(oneShot); }
		public float time
		{
			get { return playing ? startTime + (Time.realtimeSinceStartup - startedAt) * pitch : 0f; }
			set { startTime = value; startedAt = Time.realtimeSinceStartup; }
		}
		public bool isPlaying { get { return playing && clip != null && (loop || time < clip.length); } }
	}

	public static class AudioListener { public static bool pause { get; set; } }

	public class Renderer : Component
	{
		internal bool wasVisible;
		public bool enabled = true;
		public Material material, sharedMaterial;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>Seen by the main camera: a unit square at the object, scaled, inside its view.</summary>
		public bool isVisible
		{
			get
			{
				// Unity tests the renderer's bounds against every camera, the scene view's
				// included; this stub tests only Camera.main, with a unit square scaled by
				// lossyScale.
				var camera = Camera.main;
				if (camera == null || !enabled || !gameObject.activeInHierarchy) return false;
				Vector3 s = transform.lossyScale, p = transform.position;
				var own = new Rect(p.x - Mathf.Abs(s.x) / 2f, p.y - Mathf.Abs(s.y) / 2f, Mathf.Abs(s.x), Mathf.Abs(s.y));
				return camera.view.Overlaps(own);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		/// <summary>The size of the view in world units (stand-in; tk2dCamera reports it).</summary>
		public Vector2 viewSize = new Vector2(20f, 11.25f);
		public Rect view
		{
			get
			{
				var r = new Rect(0, 0, viewSize.x, viewSize.y);
				r.center = transform.position;
				return r;
			}
		}
		public static Camera main
		{
			get
			{
				foreach (var go in EngineHost.LiveObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						var c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>Triggers set and not yet consumed (stand-in record).</summary>
		public readonly List<string> triggers = new List<string>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		internal float startedAt = -1f;
		internal AnimationClip clip;
		public float normalizedTime { get { return startedAt < 0f || clip == null ? 0f : (Time.time - startedAt) / clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		public bool Play()
		{
			if (clip == null) return false;
			var s = this[clip.name];
			s.clip = clip;
			s.startedAt = Time.time;
			return true;
		}
	}

	public class ParticleSystem : Component
	{
		bool emitting = true;
		public float emissionRate = 10f, startSize = 1f;
		/// <summary>Particles asked for with Emit (stand-in record).</summary>
		public int emitted;
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public void Emit(int count) { emitted += count; }

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		/// <summary>
		/// Any name is stored and true is returned; Unity returns false when the mixer exposes no
		/// parameter of that name.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}

	public class AudioMixerSnapshot : Object
	{
		/// <summary>The snapshot last transitioned to (stand-in record).</summary>
		public static AudioMixerSnapshot current { get; private set; }
		/// <summary>
		/// The switch is immediate and timeToReach is ignored; Unity blends to the snapshot over
		/// that many seconds.
		/// </summary>
		public void TransitionTo(float timeToReach) { current = this; }
	}
}
