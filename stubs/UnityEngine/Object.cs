// A stand-in for the Unity engine, not the engine: objects, components and transforms as src/ uses them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		/// <summary>
		/// Here Destroy sets the flag at once and == is not overloaded, so a destroyed object tests
		/// false immediately yet still differs from null; in Unity it stays alive until the end of
		/// the frame and then compares equal to null.
		/// </summary>
		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		// Field values are copied as they are.
		internal Object Clone() => (Object)MemberwiseClone();

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null) {
			// The copy keeps the original's name, where Unity's Instantiate appends "(Clone)", and
			// no Awake runs on its scripts as it would in Unity.
			GameObject copy = original.Copy(parent);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Marks the object; the engine removes it at the end of the frame.
		public static void Destroy(Object o) {
			o.destroyed = true;
			GameObject go = o as GameObject;
			if(go != null) {
				foreach(Component c in go.components) c.destroyed = true;
				foreach(Transform child in go.transform.children) Destroy(child.gameObject);
			}
		}
	}

	public class GameObject : Object {
		public string name;
		public int layer;
		public bool activeSelf = true;
		// A prefab and its children are kept out of the scene.
		public bool prefab;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) => activeSelf = value;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public bool inScene => transform.parent == null ? !prefab : transform.parent.gameObject.inScene;

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.inScene && o.activeInHierarchy);

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { layer = layer, activeSelf = activeSelf };
			copy.transform.SetParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach(Component c in components.Skip(1)) {
				Component k = (Component)c.Clone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			foreach(Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Collect(System.Type type, List<Component> found) {
			if(!activeSelf) return;
			found.AddRange(components.Where(type.IsInstanceOfType));
			foreach(Transform child in transform.children) child.gameObject.Collect(type, found);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>() where T : Component {
			for(Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if(c != null) return c;
			}
			return null;
		}

		public Component[] GetComponentsInChildren(System.Type type) {
			List<Component> found = new List<Component>();
			gameObject.Collect(type, found);
			return found.ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTF;

		public Transform parent => parentTF;

		// Keeps the local position and rotation.
		public void SetParent(Transform p) {
			// Unity's one-argument SetParent keeps the world position instead.
			if(parentTF != null) parentTF.children.Remove(this);
			parentTF = p;
			if(p != null) p.children.Add(this);
		}

		public Vector3 position {
			get { return parentTF == null ? localPosition : parentTF.position + parentTF.rotation * localPosition; }
			set { localPosition = parentTF == null ? value : Quaternion.Inverse(parentTF.rotation) * (value - parentTF.position); }
		}

		public Quaternion rotation {
			get { return parentTF == null ? localRotation : parentTF.rotation * localRotation; }
			set { localRotation = parentTF == null ? value : Quaternion.Inverse(parentTF.rotation) * value; }
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) {
			Vector3 direction = target.position - position;
			if(direction != Vector3.zero) rotation = Quaternion.LookRotation(direction);
		}

		public void Translate(Vector3 translation) => position += rotation * translation;
	}
}
