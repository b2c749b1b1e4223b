// A stand-in for the Unity engine, not the engine: the frame that calls the scripts, input, time,
// the screen, debug lines, the camera and renderers. The host (the example) sets input and runs frames.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();

		public static List<GameObject> scene {
			get { return objects.Where(o => o.inScene && o.activeInHierarchy).ToList(); }
		}

		public static void Clear() {
			objects.Clear();
			Input.axes.Clear();
			Input.pressed.Clear();
			Debug.lines.Clear();
		}

		public static void Frame() {
			Debug.lines.Clear();
			// Objects made during this frame join the physics step of the next, after their Start.
			List<GameObject> present = scene;
			List<MonoBehaviour> scripts = present.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour m in scripts) {
				if(Live(m) && !m.started) {
					m.started = true;
					Send(m, "Start");
				}
			}
			foreach(MonoBehaviour m in scripts) if(Live(m) && m.started) Send(m, "Update");
			Physics.Simulate(present);
			foreach(MonoBehaviour m in scripts) if(Live(m) && m.started) Send(m, "LateUpdate");
			foreach(GameObject o in objects.Where(o => o.destroyed)) {
				if(o.transform.parent != null) o.transform.parent.children.Remove(o.transform);
			}
			objects.RemoveAll(o => o.destroyed);
			foreach(GameObject o in objects) o.components.RemoveAll(c => c.destroyed);
			Input.pressed.Clear();
		}

		static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

		// A message is found by name, private or not.
		internal static void Send(MonoBehaviour m, string message, params object[] args) {
			MethodInfo method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null) method.Invoke(m, args);
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Screen {
		public static int width, height;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		// Buttons pressed for this frame; released at its end.
		public static HashSet<string> pressed = new HashSet<string>();
		public static Vector3 mousePosition;

		public static float GetAxis(string name) => axes.GetValueOrDefault(name);

		public static float GetAxisRaw(string name) => GetAxis(name);

		public static bool GetButtonDown(string name) => pressed.Contains(name);
	}

	public class Debug {
		// The lines drawn in the last frame.
		public static List<(Vector3 start, Vector3 end, Color color)> lines = new List<(Vector3, Vector3, Color)>();

		public static void DrawLine(Vector3 start, Vector3 end) => DrawLine(start, end, new Color(1, 1, 1, 1));

		public static void DrawLine(Vector3 start, Vector3 end, Color color) => lines.Add((start, end, color));
	}

	public class Camera : Behaviour {
		// Perspective with 60 degrees of vertical field of view: the point z ahead under pixel (x, y).
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = System.MathF.Tan(System.MathF.PI / 6) * p.z;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * h, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Material {
		public Color color = new Color(1, 1, 1, 1);

		public void SetColor(string name, Color value) => color = value;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer {
		Material own;

		public Material material {
			get { return own ?? (own = new Material()); }
		}
	}

	public class SpriteRenderer : Renderer {
	}
}
