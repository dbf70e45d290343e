// Part of the plain stand-in for the Unity engine (Unity can't run here): animation clips and their events,
// audio state (no sound device: a played clip is logged), text, sprites and meshes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent {
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object {
		public float length = 1f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent> ();

		public void AddEvent (AnimationEvent e) {
			events.Add (e);
		}
	}

	public sealed class AnimationState {
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		internal bool fresh;

		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }

		public float normalizedTime {
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
	}

	/// <summary>Plays clips that a scene adds; an event calls its method through SendMessage when playback passes its time.</summary>
	public class Animation : Behaviour, IEnumerable {
		public AnimationClip clip;
		public WrapMode wrapMode;
		/// <summary>Plays the default clip when its object first becomes active; off unless a scene turns it on.</summary>
		public bool playAutomatically;
		internal bool autoPlayed;
		List<AnimationState> states = new List<AnimationState> ();

		public void AddClip (AnimationClip newClip, string newName) {
			newClip.name = newName;
			states.RemoveAll (s => s.clip.name == newName);
			states.Add (new AnimationState { clip = newClip, wrapMode = newClip.wrapMode });
			if (clip == null)
				clip = newClip;
		}

		public AnimationState this [string name] {
			get { return states.FirstOrDefault (s => s.clip.name == name); }
		}

		public bool isPlaying { get { return states.Any (s => s.enabled); } }

		public IEnumerator GetEnumerator () {
			return states.GetEnumerator ();
		}

		public bool IsPlaying (string name) {
			AnimationState s = this [name];
			return s != null && s.enabled;
		}

		public bool Play () {
			return clip != null && Play (clip.name);
		}

		public bool Play (string name) {
			AnimationState state = this [name];
			if (state == null)
				return false;
			foreach (AnimationState s in states)
				s.enabled = false;
			state.enabled = true;
			state.fresh = true;
			state.time = state.speed < 0 ? state.length : 0;
			return true;
		}

		/// <summary>
		/// Starts the clip at once in this stub, with no blend, if it is not already playing;
		/// Unity's CrossFade fades it in over 0.3 seconds while the other clips fade out.
		/// </summary>
		public void CrossFade (string name) {
			if (!IsPlaying (name))
				Play (name);
		}

		public void Stop () {
			foreach (AnimationState s in states) {
				s.enabled = false;
				s.time = 0;
			}
		}

		internal void Advance (float dt) {
			foreach (AnimationState s in states.ToList ()) {
				if (!s.enabled)
					continue;
				float from = s.time, to = s.time + dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool loop = mode == WrapMode.Loop;
				Fire (s, from, Mathf.Min (to, s.length), s.fresh);
				s.fresh = false;
				// PingPong is not played back and forth here: like Once, it disables the state at
				// the clip's end and rewinds it to 0, where Unity reverses the clip.
				if (to >= s.length && s.speed >= 0) {
					if (loop && s.length > 0) {
						to -= s.length;
						Fire (s, 0, to, true);
					} else if (mode == WrapMode.ClampForever) {
						to = s.length;
					} else {
						s.enabled = false;
						to = 0;
					}
				}
				s.time = to;
			}
		}

		void Fire (AnimationState s, float from, float to, bool includeStart) {
			foreach (AnimationEvent e in s.clip.events.ToList ())
				if ((e.time > from || (includeStart && e.time >= from)) && e.time <= to && s.enabled && !destroyed)
					gameObject.SendMessage (e.functionName);
		}

		internal override void CopyFrom (Component source, Func<object, object> remap) {
			Animation a = (Animation)source;
			clip = a.clip;
			wrapMode = a.wrapMode;
			playAutomatically = a.playAutomatically;
			enabled = a.enabled;
			states = a.states.Select (s => new AnimationState { clip = s.clip, speed = s.speed, wrapMode = s.wrapMode }).ToList ();
		}
	}

	public sealed class AudioClip : Object {
		public float length = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool isPlaying;

		/// <summary>
		/// Plays no sound in this stub: isPlaying turns true when a clip is set and stays true
		/// until Stop, where Unity clears it when a clip that does not loop ends.
		/// </summary>
		public void Play () {
			isPlaying = clip != null;
			Debug.Log ("Audio: play " + (clip == null ? "nothing" : clip.name) + " on " + name);
		}

		public void PlayOneShot (AudioClip oneShot) {
			Debug.Log ("Audio: play one shot " + (oneShot == null ? "nothing" : oneShot.name) + " on " + name);
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class AudioListener : Behaviour {
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public sealed class Sprite : Object {
		public Rect rect = new Rect (0, 0, 100, 100);
		public Rect textureRect = new Rect (0, 0, 100, 100);
	}

	public sealed class Mesh : Object {
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}
}
