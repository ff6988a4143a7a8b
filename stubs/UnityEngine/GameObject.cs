// Stand-in for the Unity engine's GameObject and Transform: a tree of named objects with components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>The top objects of the running scene; loaded layouts that are not instantiated are not in it.</summary>
		internal static readonly List<GameObject> SceneRoots = new List<GameObject>();

		private readonly List<Component> components = new List<Component>();
		private bool active = true;
		private bool awakened;

		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			awakened = inScene;
			if (inScene)
				SceneRoots.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable when the active state
		/// changes.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			// Awake runs here for any awakened object, active or not, while Unity waits to call
			// Awake on a component of an inactive object until that object becomes active.
			if (awakened)
				Invoke(c, "Awake", new object[0]);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		private void Collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !active)
				return;
			foreach (Component c in components)
			{
				if (c is T)
					found.Add((T)c);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>Calls the method on every component of this object that has it.</summary>
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			foreach (Component c in components.ToArray())
				Invoke(c, methodName, args);
		}

		/// <summary>The first active object of the scene with this name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject root in SceneRoots.ToArray())
			{
				GameObject found = root.FindActive(name);
				if (found != null)
					return found;
			}
			return null;
		}

		private GameObject FindActive(string objName)
		{
			if (!active)
				return null;
			if (name == objName)
				return this;
			foreach (Transform child in transform.children)
			{
				GameObject found = child.gameObject.FindActive(objName);
				if (found != null)
					return found;
			}
			return null;
		}

		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null)
				return;
			go.transform.parent = null;
			SceneRoots.Remove(go);
		}

		internal GameObject CloneTree(Transform parent)
		{
			GameObject copy = new GameObject(name, false);
			copy.active = active;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			foreach (Component c in components)
			{
				if (!(c is Transform))
				{
					Component nc = (Component)Activator.CreateInstance(c.GetType());
					nc.gameObject = copy;
					copy.components.Add(nc);
				}
			}
			foreach (Transform child in transform.children)
				child.gameObject.CloneTree(copy.transform);
			return copy;
		}

		internal void RunAwake()
		{
			Component[] all = GetComponentsInChildren<Component>(true);
			foreach (Component c in all)
				c.gameObject.awakened = true;
			foreach (Component c in all)
				Invoke(c, "Awake", new object[0]);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				// A null parent does not add the object to SceneRoots, so a detached child is out
				// of reach of Find; in Unity it becomes a scene root.
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
					GameObject.SceneRoots.Remove(gameObject);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}
}
