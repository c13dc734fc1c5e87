// A plain stand-in for the Unity engine: the members that src/, the start and the frame loop
// call. It renders, animates and sounds nothing; it prints what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new ();
		public static List<(float at, Action run)> timers = new ();
		public static Dictionary<string, Action> scenes = new ();
		public static HashSet<KeyCode> released = new ();
		static HashSet<(SphereCollider, SphereCollider)> touching = new ();
		public static float now;
		public static bool quit;

		public static void Later (float seconds, Action run) => timers.Add ((now + seconds, run));

		public static void Call (object target, string method, params object[] args) => target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);

		static List<T> Live<T> () => objects.SelectMany (o => o.GetComponents<T> ()).ToList ();

		public static void Step (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			now += deltaTime;
			foreach (MonoBehaviour b in Live<MonoBehaviour> ()) {
				if (!b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in Live<MonoBehaviour> ())
				Call (b, "Update");
			foreach (Rigidbody r in Live<Rigidbody> ())
				r.transform.position = (N.Vector3) r.transform.position + (N.Vector3) r.velocity * deltaTime;
			List<SphereCollider> colliders = Live<SphereCollider> ();
			foreach (SphereCollider a in colliders) {
				foreach (SphereCollider b in colliders) {
					// Any two overlapping spheres send OnTriggerEnter and OnTriggerExit here, with
					// no isTrigger flag or Rigidbody needed as in Unity.
					bool overlap = a != b && Vector3.Distance (a.transform.position, b.transform.position) < a.radius + b.radius;
					if (overlap ? touching.Add ((a, b)) : touching.Remove ((a, b))) {
						foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour> ())
							Call (m, overlap ? "OnTriggerEnter" : "OnTriggerExit", b);
					}
				}
			}
			// A timer that a scene load has cleared is not run.
			foreach (var t in timers.Where (t => t.at <= now).ToList ()) {
				if (timers.Remove (t))
					t.run ();
			}
			released.Clear ();
		}
	}

	public class Object
	{
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject (original.name) { tag = original.tag, transform = { position = position, rotation = rotation } };
			foreach (Component c in original.components) {
				Component k = (Component) c.MemberwiseClone ();
				k.gameObject = copy;
				copy.components.Add (k);
			}
			return copy;
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			Engine.Later (t, () => {
				if (obj is Component c)
					c.gameObject.components.Remove (c);
				else
					Engine.objects.Remove ((GameObject) obj);
			});
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform = new Transform ();
		public List<Component> components = new ();

		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => GetComponents<T> ().FirstOrDefault ();

		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

		public static GameObject Find (string name) => Engine.objects.Find (o => o.name == name);

		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();

		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (o => o.tag == tag).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public T[] GetComponents<T> () => gameObject.GetComponents<T> ();
	}

	public class MonoBehaviour : Component
	{
		public bool started;

		public void Invoke (string methodName, float time)
		{
			Engine.Later (time, () => {
				if (Engine.objects.Contains (gameObject) && gameObject.components.Contains (this))
					Engine.Call (this, methodName);
			});
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation = new Quaternion { q = N.Quaternion.Identity };

		public Vector3 TransformDirection (Vector3 direction) => N.Vector3.Transform (direction, rotation.q);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class AudioClip : Object
	{
		public string name;
		public float length;

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float) lengthSamples / frequency };
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		float end;

		public bool isPlaying => Engine.now < end;

		public void Play ()
		{
			end = Engine.now + clip.length;
			Debug.Log (gameObject.name + " plays " + clip.name);
		}

		public void Stop () => end = 0f;
	}

	// The controller is an asset: the current state has no name.
	public class Animator : Component
	{
		public float speed = 1f;
		public Dictionary<string, object> values = new ();

		public void SetBool (string name, bool value) => values [name] = value;

		public void SetInteger (string name, int value) => values [name] = value;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) => default;
	}

	public struct AnimatorStateInfo
	{
		/// <summary>
		/// Always false here, while Unity checks the name of the layer's current state.
		/// </summary>
		public bool IsName (string name) => false;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static implicit operator N.Vector3 (Vector3 v) => new N.Vector3 (v.x, v.y, v.z);

		public static implicit operator Vector3 (N.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);

		public static Vector3 operator - (Vector3 a, Vector3 b) => (N.Vector3) a - (N.Vector3) b;

		public static float Distance (Vector3 a, Vector3 b) => N.Vector3.Distance (a, b);

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) => Distance (current, target) <= maxDistanceDelta ? target : (N.Vector3) current + N.Vector3.Normalize (target - current) * maxDistanceDelta;
	}

	public struct Quaternion
	{
		public N.Quaternion q;

		// +Z turns towards forward, +Y stays up.
		public static Quaternion LookRotation (Vector3 forward) => new Quaternion { q = N.Quaternion.CreateFromRotationMatrix (N.Matrix4x4.CreateWorld (N.Vector3.Zero, -(N.Vector3) forward, N.Vector3.UnitY)) };

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp (a.q, b.q, t) };
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyUp (KeyCode key) => Engine.released.Contains (key);
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform;

		public static void Quit () => Engine.quit = true;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class AndroidJavaObject
	{
		public string name;

		public T Call<T> (string methodName, params object[] args)
		{
			Debug.Log (name + "." + methodName + "(" + string.Join (", ", args) + ")");
			// Only logs the call and returns the default value, where Unity invokes the Java
			// method.
			return default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) => name = className;

		public T GetStatic<T> (string fieldName) where T : AndroidJavaObject, new () => new T { name = name + "." + fieldName };
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		string shown;

		public string text
		{
			get => shown;
			set {
				if (shown != value)
					Debug.Log (gameObject.name + ": " + value);
				shown = value;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Builds the scene anew by the code that the start registered.
		public static void LoadScene (string sceneName)
		{
			// Loads at once, within the caller's frame, where Unity finishes a LoadScene in the
			// next frame.
			Engine.objects.Clear ();
			Engine.timers.Clear ();
			Engine.scenes [sceneName] ();
		}
	}
}
