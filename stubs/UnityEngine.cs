// Stand-in for Unity's engine (UnityEngine), which can't run here: the members the scripts in src/
// call, and Engine, the frame loop through which the example plays Unity's part. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Only GameObjects can be copied here, because the cast throws for anything else; Unity
		/// also clones a single component with its object.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = source.Copy (position, rotation);
			copy.name = source.name + "(Clone)";
			return copy;
		}

		/// <summary>
		/// Here only whole GameObjects can be destroyed, unlike Unity, which also destroys a single
		/// component. The object and its children leave the scene at the end of the first frame
		/// whose time reaches Time.time + t.
		/// </summary>
		public static void Destroy (Object obj, float t = 0)
		{
			Engine.doomed.Add (((GameObject)obj, Time.time + t));
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public Transform transform;
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive (bool value)
		{
			active = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> ()
		{
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Inactive descendants are included, unlike Unity's default, which skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T> ()
		{
			return Tree ().SelectMany (g => g.components).OfType<T> ().ToArray ();
		}

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}

		// The components of every object that is active in the scene.
		internal static IEnumerable<Component> ActiveComponents ()
		{
			return all.Where (g => g.activeInHierarchy).SelectMany (g => g.components);
		}

		internal IEnumerable<GameObject> Tree ()
		{
			return new[] { this }.Concat (transform.children.SelectMany (child => child.gameObject.Tree ()));
		}

		internal GameObject Copy (Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject (name) { tag = tag, active = active };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in components.Where (c => !(c is Transform))) {
				Component clone = component.Clone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			// Children keep their pose relative to this object.
			Quaternion turn = rotation * Quaternion.Inverse (transform.rotation);
			foreach (Transform child in transform.children)
				child.gameObject.Copy (position + turn * (child.position - transform.position), turn * child.rotation).transform.parent = copy.transform;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return gameObject.GetComponentsInChildren<T> ();
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform level = transform; level != null; level = level.parent) {
				T found = level.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return default(T);
		}

		/// <summary>
		/// A shallow copy: lists and links to other objects are shared with the original. Unity's
		/// Instantiate gives a copy its own serialized lists and points references within the
		/// cloned hierarchy at the copies.
		/// </summary>
		internal virtual Component Clone ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		// The engine's own work for this component in each frame, after the scripts' Update.
		internal virtual void Step ()
		{
		}

		internal override Component Clone ()
		{
			Behaviour copy = (Behaviour)base.Clone ();
			copy.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// Not Unity's: the engine's loop. The start calls RunFrame for each frame and Press for a key.
	/// </summary>
	public static class Engine
	{
		internal static List<(GameObject obj, float time)> doomed = new List<(GameObject, float)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		public static void Reset ()
		{
			GameObject.all.Clear ();
			doomed.Clear ();
			Input.keys.Clear ();
			Time.time = 0;
			Application.isQuitting = false;
		}

		public static void Press (KeyCode key)
		{
			Input.keys.Add (key);
		}

		public static void RunFrame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<Behaviour> behaviours = GameObject.ActiveComponents ().OfType<Behaviour> ().ToList ();
			foreach (Behaviour behaviour in behaviours)
				if (Live (behaviour) && !behaviour.started) {
					behaviour.started = true;
					Call (behaviour, "Start");
				}
			// FixedUpdate runs exactly once per frame whatever deltaTime is, whereas Unity runs it
			// at its fixed timestep, zero or more times a frame. Awake and OnEnable are never
			// called.
			foreach (string phase in new[] { "FixedUpdate", "Update" })
				foreach (Behaviour behaviour in behaviours.Where (b => b.started && Live (b)))
					Call (behaviour, phase);
			foreach (Behaviour behaviour in behaviours.Where (b => b.started && Live (b)))
				behaviour.Step ();
			foreach (var due in doomed.Where (d => d.time <= Time.time).ToList ()) {
				doomed.Remove (due);
				foreach (GameObject gone in due.obj.Tree ().ToList ()) {
					gone.destroyed = true;
					GameObject.all.Remove (gone);
				}
				due.obj.transform.parent = null;
			}
			Input.keys.Clear ();
		}

		static bool Live (Behaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Call (Behaviour behaviour, string name)
		{
			var key = (behaviour.GetType (), name);
			if (!methods.TryGetValue (key, out MethodInfo method))
				methods [key] = method = key.Item1.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			method?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// A world position that is set directly: moving a parent does not move its children,
		/// unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		// The pose is kept in world space, so a new parent leaves it as it is.
		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Matrix4x4 localToWorldMatrix {
			get { return new Matrix4x4 (rotation, position); }
		}

		public Matrix4x4 worldToLocalMatrix {
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}

		// Turns the forward axis to the point, keeping the world's up.
		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation (worldPosition - position);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public float magnitude {
			get { return (float)Math.Sqrt (Dot (this, this)); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; }
		}

		public static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static implicit operator Vector4 (Vector3 v)
		{
			return new Vector4 (v.x, v.y, v.z, 0);
		}

		public static implicit operator Vector3 (Vector4 v)
		{
			return new Vector3 (v.x, v.y, v.z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler (Vector3 euler)
		{
			return Turn (new Vector3 (0, 1, 0), euler.y) * Turn (new Vector3 (1, 0, 0), euler.x) * Turn (new Vector3 (0, 0, 1), euler.z);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		// Faces forward with the world's up: a pitch about x, then a yaw about y.
		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 ahead = forward.normalized;
			double degrees = 180 / Math.PI;
			return Euler (new Vector3 ((float)(-Math.Asin (ahead.y) * degrees), (float)(Math.Atan2 (ahead.x, ahead.z) * degrees), 0));
		}

		static Quaternion Turn (Vector3 axis, float degrees)
		{
			double half = degrees * Math.PI / 360;
			Vector3 part = axis * (float)Math.Sin (half);
			return new Quaternion (part.x, part.y, part.z, (float)Math.Cos (half));
		}

		static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3 (q.x, q.y, q.z);
			Vector3 twice = Cross (axis, v) * 2;
			return v + twice * q.w + Cross (axis, twice);
		}
	}

	/// <summary>
	/// As the transforms make it here: a rotation, then a translation, scale 1.
	/// </summary>
	public struct Matrix4x4
	{
		Quaternion rotation;
		Vector3 translation;

		internal Matrix4x4 (Quaternion rotation, Vector3 translation)
		{
			this.rotation = rotation;
			this.translation = translation;
		}

		public Matrix4x4 inverse {
			get { return new Matrix4x4 (Quaternion.Inverse (rotation), Quaternion.Inverse (rotation) * translation * -1); }
		}

		public static Vector4 operator * (Matrix4x4 m, Vector4 v)
		{
			Vector3 moved = m.rotation * v + m.translation * v.w;
			return new Vector4 (moved.x, moved.y, moved.z, v.w);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode
	{
		Space,
		Escape
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key)
		{
			return keys.Contains (key);
		}
	}

	public static class Application
	{
		// Not Unity's: set by Quit, read by the start to end.
		public static bool isQuitting;

		public static void Quit ()
		{
			isQuitting = true;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		public static int Range (int min, int max)
		{
			return generator.Next (min, max);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		/// <summary>
		/// Draws nothing, while Unity shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// Each collider is taken as a sphere of its radius around its center.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			Vector3 ray = direction.normalized;
			float nearest = maxDistance;
			foreach (CapsuleCollider body in GameObject.ActiveComponents ().OfType<CapsuleCollider> ()) {
				Vector3 toCenter = body.transform.position + body.center - origin;
				float along = Vector3.Dot (toCenter, ray);
				float apart = Vector3.Dot (toCenter, toCenter) - along * along;
				if (!body.enabled || apart > body.radius * body.radius)
					continue;
				float depth = (float)Math.Sqrt (body.radius * body.radius - apart);
				if (along + depth >= 0 && Math.Max (along - depth, 0) <= nearest) {
					nearest = Math.Max (along - depth, 0);
					hitInfo.collider = body;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	/// <summary>
	/// Open ground with no obstacles: the path is the straight line to the destination.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;
		Vector3? destination;

		public bool pathPending {
			get { return false; }
		}

		public float remainingDistance {
			get { return destination.HasValue ? (destination.Value - transform.position).magnitude : 0; }
		}

		public Vector3 desiredVelocity {
			get { return remainingDistance > stoppingDistance ? (destination.Value - transform.position).normalized * speed : Vector3.zero; }
		}

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return true;
		}

		internal override void Step ()
		{
			if (updatePosition)
				transform.position += desiredVelocity * Time.deltaTime;
		}
	}

	/// <summary>
	/// Named parameters. A trigger reads as true until its clip has played, clipLength seconds on.
	/// </summary>
	public class Animator : Behaviour
	{
		public float clipLength = 1;
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		Dictionary<string, float> triggers = new Dictionary<string, float> ();

		public void SetBool (string name, bool value)
		{
			bools [name] = value;
			if (!value)
				triggers.Remove (name);
		}

		public bool GetBool (string name)
		{
			return triggers.ContainsKey (name) || bools.GetValueOrDefault (name);
		}

		public void SetTrigger (string name)
		{
			triggers [name] = clipLength;
		}

		internal override void Step ()
		{
			foreach (string name in triggers.Keys.ToList ())
				if ((triggers [name] -= Time.deltaTime) <= 0)
					triggers.Remove (name);
		}

		internal override Component Clone ()
		{
			Animator copy = (Animator)base.Clone ();
			copy.bools = new Dictionary<string, bool> (bools);
			copy.triggers = new Dictionary<string, float> (triggers);
			return copy;
		}
	}

	public class Light : Behaviour
	{
	}

	/// <summary>
	/// There is no sound device here: Play only marks the source as playing.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class AudioClip : Object
	{
	}
}
