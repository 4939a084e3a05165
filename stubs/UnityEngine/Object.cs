// Stand-in for Unity's object model: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;
		internal bool keepOnLoad;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null and tests false, as in Unity.
		static bool Gone(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Removal takes effect at once here, even in the middle of a frame, whereas Unity leaves a
		/// destroyed object in place until the current frame's update ends.
		/// </summary>
		public static void Destroy(Object o) {
			if (Gone(o)) return;
			if (o is GameObject g) g.Remove();
			else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
			else o.destroyed = true;
		}
		public static void Destroy(Object o, float t) {
			Host.After(t, () => Destroy(o));
		}

		public static void DontDestroyOnLoad(Object o) {
			((o as Component)?.gameObject ?? (GameObject)o).keepOnLoad = true;
		}

		// Copies the object with copies of its components and children.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Returns the copied GameObject even when a component was passed in, whereas Unity
			// returns the copy of that component.
			GameObject copy = ((original as Component)?.gameObject ?? (GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			all.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() {
			// Only creates and attaches the component; Unity also runs Awake inside AddComponent
			// when the object is active.
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() where T : Component {
			var found = new List<T>();
			if (activeInHierarchy) {
				found.AddRange(components.OfType<T>());
				foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		// Calls the named method on every script of this object; private and inherited methods count.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy)
				foreach (var b in components.OfType<MonoBehaviour>().ToList())
					received |= Host.Call(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		// The components of type T on every object active in the hierarchy.
		internal static List<T> Live<T>() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		internal void Remove() {
			foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
			transform.parent?.children.Remove(transform);
			foreach (var c in components) c.destroyed = true;
			destroyed = true;
			all.Remove(this);
		}

		internal GameObject Copy(Transform parent) {
			var copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			foreach (var c in components.Skip(1)) copy.components.Add(c.CopyFor(copy));
			foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Animation animation => GetComponent<Animation>();
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal virtual Component CopyFor(GameObject owner) {
			// A shallow copy: fields that point at objects inside the copied hierarchy still point
			// at the originals, whereas Unity's Instantiate points them at the clones.
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine(string methodName) {
			Host.StartCoroutine(this, methodName);
		}

		internal override Component CopyFor(GameObject owner) {
			var c = (MonoBehaviour)base.CopyFor(owner);
			c.awoken = c.started = false;
			return c;
		}
	}

	// Keeps world position and rotation; children move and turn with their parent.
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 pos;
		Quaternion rot = Quaternion.identity;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 position {
			get => pos;
			set {
				Vector3 move = value - pos;
				pos = value;
				foreach (var child in children) child.position += move;
			}
		}
		public Quaternion rotation {
			get => rot;
			set {
				Quaternion turn = value * Quaternion.Inverse(rot);
				rot = value;
				foreach (var child in children) {
					child.position = pos + turn * (child.pos - pos);
					child.rotation = turn * child.rot;
				}
			}
		}
		public Vector3 eulerAngles => rot.eulerAngles;
		public Vector3 forward => rot * Vector3.forward;

		public void Translate(Vector3 v) { position += rot * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z) { rotation = rot * Quaternion.Euler(x, y, z); }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - pos); }
	}
}
