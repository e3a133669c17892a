// Stand-in for the Unity engine: the audio, animation, rendering and camera components that src/ uses.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public int frequency;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public int timeSamples;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class AnimationState {
		public string name;
		public float time;
		public float speed = 1f;
		internal bool playing;
	}

	public class Animation : Component, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();

		// host: a clip of that name, as the scene would give it
		public AnimationState AddState(string name) {
			AnimationState state = new AnimationState { name = name };
			states.Add(state);
			return state;
		}

		public AnimationState this[string name] {
			get { return states.FirstOrDefault(s => s.name == name); }
		}

		public IEnumerator GetEnumerator() {
			return states.GetEnumerator();
		}

		public void Play() {
			if(states.Count > 0) {
				Play(states[0].name);
			}
		}

		public void Play(string name) {
			foreach(AnimationState state in states) {
				state.playing = state.name == name;
			}
		}

		public void Stop() {
			foreach(AnimationState state in states) {
				state.playing = false;
				state.time = 0f;
			}
		}

		/// <summary>
		/// This does nothing here, unlike Unity, which applies the animations' current times to the
		/// object at once.
		/// </summary>
		public void Sample() {
		}

		internal override Component CopyTo() {
			Animation copy = (Animation)base.CopyTo();
			copy.states = states.Select(s => new AnimationState { name = s.name, time = s.time, speed = s.speed, playing = s.playing }).ToList();
			return copy;
		}
	}

	public class Material : Object {
		public Color color = new Color(1f, 1f, 1f, 1f);

		/// <summary>
		/// Only "_Color" changes anything here, whereas Unity sets any named color property.
		/// </summary>
		public void SetColor(string propertyName, Color value) {
			if(propertyName == "_Color") {
				color = value;
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Camera : Component {
		public static Camera main {
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}
	}
}
