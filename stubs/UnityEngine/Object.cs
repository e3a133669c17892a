// Stand-in for the Unity engine: its objects, components and scene, for the scripts in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null is false here; Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object o) {
			return o != null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a Component is accepted here; Unity also clones a GameObject passed directly.
			Component source = (Component)original;
			GameObject copy = source.gameObject.Copy(null);
			// The copy is always activated here, while Unity keeps the original's active state, so
			// in Unity an inactive prefab gives an inactive clone.
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy.components[source.gameObject.components.IndexOf(source)];
		}

		public static Object[] FindObjectsOfType(Type type) {
			Component[] found = GameObject.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		internal bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal static List<GameObject> Active() {
			return all.Where(g => g.activeInHierarchy).ToList();
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) {
			return Active().FirstOrDefault(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Active().Where(g => g.tag == tag).ToArray();
		}

		/// <summary>
		/// With no method of that name nothing happens here; Unity by default reports an error when
		/// no receiver is found.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach(MonoBehaviour script in GetComponents<MonoBehaviour>()) {
				script.Call(methodName);
			}
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach(Component component in components.Skip(1)) {
				Component clone = component.CopyTo();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach(Transform child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			if(!gameObject.activeInHierarchy) {
				return new T[0];
			}
			return gameObject.GetComponents<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}

		internal virtual Component CopyTo() {
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if(parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null) {
					value.children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		List<IEnumerator> routines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator routine) {
			if(routine.MoveNext()) {
				routines.Add(routine);
			}
		}

		public void StopAllCoroutines() {
			routines.Clear();
		}

		internal void StepCoroutines() {
			foreach(IEnumerator routine in routines.ToArray()) {
				// Each routine moves one step per frame whatever it yields; Unity honours yields
				// such as WaitForSeconds.
				if(routines.Contains(routine) && !routine.MoveNext()) {
					routines.Remove(routine);
				}
			}
		}

		internal void Call(string methodName) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null) {
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		internal override Component CopyTo() {
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo();
			copy.started = false;
			copy.routines = new List<IEnumerator>();
			return copy;
		}
	}
}
