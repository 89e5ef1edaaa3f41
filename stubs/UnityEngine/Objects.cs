// Stands in for the Unity engine (not the engine): objects, components, behaviours and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// A new object with a copy of each of the original's components and their public fields, placed
		/// there; when it is active, its behaviours wake at once. Children are not copied.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject(original.name);
			clone.SetActive(false);
			clone.layer = original.layer;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component component in original.components) {
				if (component is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(component.GetType());
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					field.SetValue(copy, field.GetValue(component));
				}
				clone.Attach(copy);
			}
			clone.SetActive(original.activeSelf);
			return clone;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public int layer;
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			all.Add(this);
		}

		public static GameObject Find(string name) => all.Find(o => o.activeSelf && o.name == name);

		public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			if (activeSelf) (component as MonoBehaviour)?.Wake();
			return component;
		}

		public void SetActive(bool value) {
			activeSelf = value;
			if (value) {
				foreach (Component component in components.ToArray()) (component as MonoBehaviour)?.Wake();
			}
		}

		internal void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	/// <summary>
	/// Awake, Start and Update are found by name, private or public. Awake runs once, when the behaviour
	/// is on an active object; Start before its first Update; Update every frame while its object is active.
	/// </summary>
	public class MonoBehaviour : Component {
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool awake, started;

		internal void Call(string name) {
			if (!methods.TryGetValue((GetType(), name), out MethodInfo method)) {
				method = GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
				methods[(GetType(), name)] = method;
			}
			method?.Invoke(this, null);
		}

		internal void Wake() {
			if (!awake) {
				awake = true;
				Call("Awake");
			}
		}

		/// <summary>Runs the body to its first yield at once; it goes on once a WaitForSeconds has passed.</summary>
		public void StartCoroutine(IEnumerator routine) => Host.Resume(routine);
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The host's part, which Unity's player does: it runs the frames and sets the input of each.
	/// Not a Unity type.
	/// </summary>
	public static class Host {
		static List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();

		/// <summary>Set by Application.Quit: the frame loop stops.</summary>
		public static bool Quitting { get; internal set; }

		/// <summary>Drops every object and coroutine, as loading a new scene does, and starts time again.</summary>
		public static void Clear() {
			GameObject.all.Clear();
			routines.Clear();
			Time.time = 0;
			Quitting = false;
		}

		/// <summary>
		/// One frame: Start where due, then Update of every active behaviour, then due coroutines, then
		/// rigidbody motion. The keys and axes hold for this frame only.
		/// </summary>
		public static void Frame(float deltaTime, KeyCode[] keys = null, float mouseX = 0, float mouseY = 0, float wheel = 0) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.Set(keys ?? new KeyCode[0], mouseX, mouseY, wheel);
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject o in GameObject.all.ToArray()) {
				if (o.activeSelf) live.AddRange(o.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
			}
			foreach (MonoBehaviour behaviour in live) {
				if (!behaviour.started && behaviour.gameObject.activeSelf) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in live) {
				if (behaviour.gameObject.activeSelf) behaviour.Call("Update");
			}
			foreach (var due in routines.ToArray()) {
				if (Time.time >= due.at - 1e-4f) {
					routines.Remove(due);
					Resume(due.routine);
				}
			}
			foreach (GameObject o in GameObject.all.ToArray()) {
				Rigidbody body = o.rigidbody;
				if (o.activeSelf && body != null && !body.isKinematic) o.transform.position += body.velocity * deltaTime;
			}
			Input.Set(new KeyCode[0], 0, 0, 0);
		}

		internal static void Resume(IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate(Vector3 axis, float angle, Space relativeTo) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);

		void Turn(Quaternion turn, Space relativeTo) => rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

		public Transform GetChild(int index) => children[index];
	}
}
