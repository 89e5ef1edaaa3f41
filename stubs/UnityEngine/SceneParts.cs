// Stands in for the Unity engine (not the engine): scene parts, physics, input and the rest that the
// game's scripts and Play/ call. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public enum KeyCode { W, A, S, D, Space, F2, Escape }

	public class HideInInspector : Attribute { }

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color value) ? value : default;
		public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
		public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float value) ? value : 0;
		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
	}

	public class Camera : Component {
		public Color backgroundColor;
		public float fieldOfView = 60;
	}

	public class GUITexture : Component {
		public Color color;
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	/// <summary>Moves by velocity each frame unless kinematic; no gravity, mass 1.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;

		/// <summary>A push over one fixed step of 0.02 s.</summary>
		public void AddForce(Vector3 force) => velocity += force * 0.02f;
	}

	/// <summary>A unit box centred on its object, scaled by its localScale, axis-aligned.</summary>
	public class BoxCollider : Component { }

	public struct RaycastHit {
		public BoxCollider collider;
	}

	public static class Physics {
		/// <summary>The nearest box of an active object in layerMask within maxDistance; a ray that starts inside a box misses it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			foreach (GameObject o in GameObject.all) {
				BoxCollider box = o.GetComponent<BoxCollider>();
				if (box == null || !o.activeSelf || (layerMask & (1 << o.layer)) == 0) continue;
				Vector3 p = origin - o.transform.position, half = o.transform.localScale * 0.5f;
				float[] from = { p.x, p.y, p.z }, along = { d.x, d.y, d.z }, size = { half.x, half.y, half.z };
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					if (Math.Abs(along[i]) < 1e-6f) {
						if (Math.Abs(from[i]) > size[i]) far = -1;
						continue;
					}
					float t1 = (-size[i] - from[i]) / along[i], t2 = (size[i] - from[i]) / along[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				bool inside = Math.Abs(from[0]) < size[0] && Math.Abs(from[1]) < size[1] && Math.Abs(from[2]) < size[2];
				if (!inside && near <= far) {
					hitInfo.collider = box;
					maxDistance = near;
				}
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>Answers what the host set for the current frame.</summary>
	public static class Input {
		static KeyCode[] keys = new KeyCode[0];
		static float mouseX, mouseY, wheel;

		internal static void Set(KeyCode[] down, float x, float y, float scroll) {
			keys = down;
			mouseX = x;
			mouseY = y;
			wheel = scroll;
		}

		public static bool GetKeyDown(KeyCode key) => Array.IndexOf(keys, key) >= 0;

		public static float GetAxis(string axisName) {
			switch (axisName) {
				case "Mouse X": return mouseX;
				case "Mouse Y": return mouseY;
				case "Mouse ScrollWheel": return wheel;
				default: return 0;
			}
		}
	}

	public static class Application {
		/// <summary>Stops the frame loop; the process goes on.</summary>
		public static void Quit() => Host.Quitting = true;
	}

	public static class Debug {
		public static void LogWarning(object message) => Console.Error.WriteLine(message);
	}
}
