// Stand-in for the Unity engine: its math types, input, time and log, and the player's frame loop.
using System;
using System.Linq;
using Numerics = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2 { x = v.x, y = v.y };
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
		public static readonly Vector3 forward = new Vector3(0f, 0f, 1f);
		public static readonly Vector3 up = new Vector3(0f, 1f, 0f);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude {
			get { return MathF.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp(t, 0f, 1f);
		}

		public override string ToString() {
			return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
		}

		internal Numerics.Vector3 ToNumerics() {
			return new Numerics.Vector3(x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion { w = 1f };

		static Quaternion From(Numerics.Quaternion q) {
			return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		}

		Numerics.Quaternion ToNumerics() {
			return new Numerics.Quaternion(x, y, z, w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return From(a.ToNumerics() * b.ToNumerics());
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Numerics.Vector3 r = Numerics.Vector3.Transform(v.ToNumerics(), q.ToNumerics());
			return new Vector3(r.X, r.Y, r.Z);
		}

		public static Quaternion Inverse(Quaternion q) {
			return From(Numerics.Quaternion.Inverse(q.ToNumerics()));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			return From(Numerics.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp(t, 0f, 1f)));
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Numerics.Vector3 z = Numerics.Vector3.Normalize(forward.ToNumerics());
			Numerics.Vector3 x = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(upwards.ToNumerics(), z));
			Numerics.Vector3 y = Numerics.Vector3.Cross(z, x);
			return From(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f)));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Min(float a, float b) { return Math.Min(a, b); }
		/// <summary>
		/// Math.Clamp throws when min is above max; Unity's Mathf.Clamp does not.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public static class Input {
		internal static int button = -1;
		internal static string key;
		internal static int held = -1;
		// host: set by the player for the frames to come
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int b) { return b == button; }
		public static bool GetMouseButton(int b) { return b == held; }
		public static bool GetKeyDown(string name) { return name == key; }
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>
		/// A fixed 1/60 s per frame scaled by timeScale, unlike Unity, where it is the measured
		/// frame time; targetFrameRate below changes nothing here.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Application {
		public static int targetFrameRate;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
	}

	// host: the player, not Unity API. Frame runs one frame with the button and key pressed in it;
	// the button stays held until Release.
	public static class Player {
		public static void Clear() {
			GameObject.all.Clear();
			Input.mousePosition = Vector3.zero;
			Release();
		}

		public static void Release() {
			Input.held = -1;
		}

		public static void Frame(int button = -1, string key = null) {
			Input.button = button;
			Input.key = key;
			if(button >= 0) {
				Input.held = button;
			}
			MonoBehaviour[] scripts = (MonoBehaviour[])Object.FindObjectsOfType(typeof(MonoBehaviour));
			foreach(MonoBehaviour script in scripts.Where(s => !s.started && s.gameObject.activeInHierarchy)) {
				script.started = true;
				// Only Start is called, once; this stub never calls Awake or OnEnable as Unity
				// does.
				script.Call("Start");
			}
			Run(scripts, s => s.Call("Update"));
			Run(scripts, s => s.StepCoroutines());
			Run(scripts, s => s.Call("LateUpdate"));
			foreach(AudioSource audio in Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying)) {
				audio.timeSamples += (int)(audio.clip.frequency * Time.deltaTime * audio.pitch);
			}
			// Animation times advance after LateUpdate here, while Unity updates animations before
			// LateUpdate.
			foreach(Animation animation in Object.FindObjectsOfType(typeof(Animation))) {
				foreach(AnimationState state in animation) {
					if(state.playing) {
						state.time += Time.deltaTime * state.speed;
					}
				}
			}
			Input.button = -1;
			Input.key = null;
		}

		static void Run(MonoBehaviour[] scripts, Action<MonoBehaviour> step) {
			foreach(MonoBehaviour script in scripts.Where(s => s.started && s.gameObject.activeInHierarchy)) {
				step(script);
			}
		}
	}
}
