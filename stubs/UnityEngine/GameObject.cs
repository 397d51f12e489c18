// Stand-in for Unity's GameObject: tag, layer, activation with OnEnable/OnDisable, components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] internal bool keptOnLoad;
		[NonSerialized] string tagName = "Untagged";
		[NonSerialized] int layerIndex;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObjectRef = this });
			World.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components) AddComponent(type);
		}

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			components.Add(new Transform { gameObjectRef = this });
			if (!prefab) World.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is accepted here, while Unity throws for a tag that is not defined in the
		/// project.
		/// </summary>
		public string tag
		{
			get { return tagName; }
			set { tagName = value; }
		}

		public int layer
		{
			get { return layerIndex; }
			set { layerIndex = value; }
		}

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentRef)
				{
					if (!t.gameObject.activeSelfFlag) return false;
				}
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (was != activeInHierarchy) World.ActiveChanged(this, !was);
		}

		public bool CompareTag(string tag) { return tagName == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			// Unlike Unity, this does not add components named by RequireComponent and does not
			// refuse duplicates.
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObjectRef = this;
			components.Add(c);
			World.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
			{
				if (!c.destroyed && c is T match) found.Add(match);
			}
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, found);
		}

		/// <summary>
		/// Only whole names are matched here; Unity also accepts a path with slashes through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in World.SceneObjects())
			{
				if (go.activeInHierarchy && go.name == name) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in World.SceneObjects())
			{
				if (go.activeInHierarchy && go.tagName == tag) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in World.SceneObjects())
			{
				if (go.activeInHierarchy && go.tagName == tag) found.Add(go);
			}
			return found.ToArray();
		}
	}
}
