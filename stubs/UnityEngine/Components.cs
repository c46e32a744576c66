// Stand-in for the Unity engine (not Unity): the built-in components. Nothing is drawn or heard;
// flags, clips and sizes are kept so the scripts and the host can read them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A plain orthographic camera over a Screen.width x Screen.height screen.</summary>
	public sealed class Camera : Behaviour
	{
		/// <summary>Half the screen's height in world units.</summary>
		public float orthographicSize = 1;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>Stands for the object's art: only whether it is drawn.</summary>
	public sealed class Renderer : Component
	{
		public bool enabled = true;
	}

	/// <summary>A trigger box of size around the object's position, scaled with it.</summary>
	public sealed class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(0.1f, 0.1f, 100f);

		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public sealed class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	/// <summary>Plays nothing; keeps what was played.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip started here, in order.</summary>
		public List<AudioClip> Played { get; } = new List<AudioClip>();

		public void Play() { isPlaying = true; Played.Add(clip); }
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volume) => Played.Add(clip);
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	/// <summary>Calls functionName on the animated object when the clip's time passes time.</summary>
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public bool loop;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length, bool loop = false) { this.name = name; this.length = length; this.loop = loop; }
		public void AddEvent(AnimationEvent evt) => events.Add(evt);
	}

	public sealed class AnimationState
	{
		public string name;
		public float length, time, speed = 1;
		internal AnimationClip clip;
		internal bool playing;
	}

	/// <summary>Legacy animation: one state plays at a time and its time runs on with Time.deltaTime x speed.</summary>
	public sealed class Animation : Behaviour
	{
		public AnimationClip[] clips = new AnimationClip[0];
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
				{
					AnimationClip clip = clips.FirstOrDefault(c => c != null && c.name == name);
					if (clip == null) return null;
					states[name] = s = new AnimationState { name = name, length = clip.length, clip = clip };
				}
				return s;
			}
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states.Values) { o.playing = false; o.time = 0; }
			s.playing = true;
			return true;
		}

		/// <summary>A state already playing goes on; another one starts from its beginning.</summary>
		public void CrossFade(string name)
		{
			AnimationState s = this[name];
			if (s != null && !s.playing) Play(name);
		}

		/// <summary>Time runs on past the end; a looping clip's events come round again each length.</summary>
		internal void Advance()
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.Where(s => s.playing).ToArray())
			{
				float before = s.time;
				s.time += Time.deltaTime * s.speed;
				foreach (AnimationEvent e in s.clip.events.ToArray())
				{
					for (float at = e.time; at <= s.time; at += s.clip.length)
					{
						if (at > before || (before == 0 && at == 0)) gameObject.SendMessage(e.functionName);
						if (!s.clip.loop || s.clip.length <= 0) break;
					}
				}
			}
		}
	}
}
