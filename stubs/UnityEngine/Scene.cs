// Stand-in for the Unity engine, the host, which can't be had here: objects, components, the 2D
// transform, triggers, coroutines and the frame loop; only what the game and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name;

		/// <summary>
		/// The object and its children go at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			// Only a GameObject may be passed here, as the cast shows; Unity's Destroy also takes
			// a component and removes just that component.
			Engine.DOOMED.Add((GameObject)obj);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake();
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		private bool active = true;

		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = Attach(new Transform());
			Engine.SCENE.Add(this);
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
			Engine.Wake();
		}

		public static GameObject Find (string name) {
			// Matches the whole name only; Unity's Find also takes a path with slashes.
			return Engine.SCENE.Find(g => g.name == name && g.activeInHierarchy);
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T> () {
			if(!active) {
				return new T[0];
			}
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = Attach(new T());
			Engine.Wake();
			return component;
		}

		private T Attach<T> (T component) where T : Component {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Copies the object with its children and components, public fields included, and wakes nothing.
		/// </summary>
		internal GameObject Copy (Transform parent) {
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach(Component component in components.Skip(1)) {
				Component copied = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
				foreach(FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					// Public fields are copied as they are, so a field that points inside the
					// original keeps pointing there; Unity also copies serialized private fields
					// and repoints references within the copied hierarchy to the clone.
					field.SetValue(copied, field.GetValue(component));
				}
			}
			foreach(Transform child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}
	}

	public enum Space { World, Self }

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		private float angle;

		public Vector3 localPosition;

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null) {
					value.children.Add(this);
				}
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : new Quaternion(-parent.rotation.angle) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return new Quaternion(parent == null ? angle : parent.rotation.angle + angle); }
			set { angle = parent == null ? value.angle : value.angle - parent.rotation.angle; }
		}

		public Vector3 eulerAngles {
			get { return new Vector3(0, 0, Degrees(rotation.angle)); }
			set { rotation = new Quaternion(value.z); }
		}

		public Vector3 localEulerAngles {
			get { return new Vector3(0, 0, Degrees(angle)); }
			set { angle = value.z; }
		}

		/// <summary>
		/// Space.World moves by the translation as it is, Space.Self turns it by the rotation first.
		/// </summary>
		public void Translate (Vector3 translation, Space relativeTo) {
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = new Quaternion(rotation.angle + turn.angle);
		}

		private static float Degrees (float angle) {
			return (angle % 360 + 360) % 360;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		/// <summary>
		/// Runs to the first yield at once; the rest resumes in the frames after each wait.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		}

		internal void Call (string method, params object[] args) {
			MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(found != null) {
				found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Collider2D : Component {
	}

	public class CircleCollider2D : Collider2D {
		public float radius;
	}

	/// <summary>
	/// The host's side: the levels that it registers, the frames that it runs and whether Quit was called.
	/// Each frame: FixedUpdate, trigger contacts, Update, coroutines whose wait is over, then destroyed objects go.
	/// </summary>
	public static class Engine {
		public static readonly Dictionary<string, Action> LEVELS = new Dictionary<string, Action>();
		public static bool QUIT;

		internal static List<GameObject> SCENE = new List<GameObject>();
		internal static List<GameObject> DOOMED = new List<GameObject>();
		private static List<Routine> ROUTINES = new List<Routine>();
		private static HashSet<(Collider2D, Collider2D)> TOUCHING = new HashSet<(Collider2D, Collider2D)>();
		private static bool BUILDING;

		internal class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal float wake;
		}

		/// <summary>
		/// Keeps a built object out of the scene, as a prefab that only Instantiate copies into it.
		/// </summary>
		public static GameObject Prefab (GameObject prefab) {
			foreach(Transform transform in prefab.GetComponentsInChildren<Transform>()) {
				SCENE.Remove(transform.gameObject);
			}
			return prefab;
		}

		internal static void Load (Action build) {
			SCENE.ForEach(g => g.destroyed = true);
			SCENE.Clear();
			DOOMED.Clear();
			ROUTINES.Clear();
			TOUCHING.Clear();
			BUILDING = true;
			build();
			BUILDING = false;
			Wake();
			Each(null);
		}

		public static void Run (float seconds) {
			for(int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) {
				Step();
			}
		}

		public static void Step () {
			Time.time += Time.deltaTime;
			Input.NextFrame();
			Each("FixedUpdate");
			Triggers();
			Each("Update");
			foreach(Routine routine in ROUTINES.ToArray()) {
				if(!routine.owner.gameObject.activeInHierarchy) {
					ROUTINES.Remove(routine);
				} else if(Time.time + 0.001f >= routine.wake) {
					Resume(routine);
				}
			}
			foreach(GameObject doomed in DOOMED.ToArray()) {
				doomed.transform.parent = null;
				Remove(doomed);
			}
			DOOMED.Clear();
		}

		internal static void Resume (Routine routine) {
			ROUTINES.Remove(routine);
			if(routine.steps.MoveNext()) {
				// Every yield must give a WaitForSeconds, or this cast throws; Unity also takes
				// null and other yield instructions.
				routine.wake = Time.time + ((WaitForSeconds)routine.steps.Current).seconds;
				ROUTINES.Add(routine);
			}
		}

		internal static void Wake () {
			if(BUILDING) {
				return;
			}
			foreach(MonoBehaviour behaviour in Behaviours()) {
				if(!behaviour.awoken) {
					behaviour.awoken = true;
					behaviour.Call("Awake");
				}
			}
		}

		private static void Each (string method) {
			foreach(MonoBehaviour behaviour in Behaviours()) {
				if(!behaviour.started) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
				if(method != null) {
					behaviour.Call(method);
				}
			}
		}

		private static IEnumerable<MonoBehaviour> Behaviours () {
			foreach(GameObject g in SCENE.ToArray()) {
				foreach(MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToArray()) {
					if(g.activeInHierarchy) {
						yield return behaviour;
					}
				}
			}
		}

		/// <summary>
		/// Colliders of two different roots that begin to overlap tell each side's behaviours.
		/// </summary>
		private static void Triggers () {
			List<CircleCollider2D> colliders = SCENE.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<CircleCollider2D>()).ToList();
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < colliders.Count; i++) {
				for(int j = i + 1; j < colliders.Count; j++) {
					CircleCollider2D a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					float reach = a.radius + b.radius;
					// Any two overlapping circles count, with no trigger flag or Rigidbody2D
					// needed as in Unity, and only the entering is reported: no OnTriggerStay2D or
					// OnTriggerExit2D.
					if(a.transform.root == b.transform.root || d.x * d.x + d.y * d.y >= reach * reach) {
						continue;
					}
					touching.Add((a, b));
					if(!TOUCHING.Contains((a, b))) {
						Enter(a, b);
						Enter(b, a);
					}
				}
			}
			TOUCHING = touching;
		}

		private static void Enter (Collider2D self, Collider2D other) {
			foreach(MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				if(self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy) {
					behaviour.Call("OnTriggerEnter2D", other);
				}
			}
		}

		private static void Remove (GameObject g) {
			g.destroyed = true;
			SCENE.Remove(g);
			foreach(Transform child in g.transform.children) {
				Remove(child.gameObject);
			}
		}
	}
}
