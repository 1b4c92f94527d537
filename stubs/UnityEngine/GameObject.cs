// Stand-in for UnityEngine.GameObject: its components (Transform first), active state with the OnEnable/OnDisable it
// causes, tag and layer, lookups by type, by class name and by name or path, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal readonly bool m_prefab;
		internal bool m_activeSelf = true;
		internal bool m_keep;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		// A new object of the scene; made while Resources loads a prefab, it is a part of that prefab instead.
		public GameObject(string name)
		{
			this.name = name;
			m_prefab = Resources.s_loading > 0;
			m_transform = (Transform)Attach(new Transform());
			if (!m_prefab)
			{
				EngineHost.s_objects.Add(this);
			}
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		// Prefabs are never active in the hierarchy: they are not in the scene.
		public bool activeInHierarchy { get { return !m_prefab && !m_destroyed && ActiveChain(); } }

		internal bool ActiveChain()
		{
			return m_activeSelf && (transform.m_parent == null || transform.m_parent.gameObject.ActiveChain());
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf != value)
			{
				m_activeSelf = value;
				RefreshTree();
			}
		}

		// This object and all below it, parents first.
		internal List<GameObject> Tree()
		{
			List<GameObject> tree = new List<GameObject> { this };
			for (int i = 0; i < tree.Count; i++)
			{
				foreach (Transform child in tree[i].transform.m_children)
				{
					tree.Add(child.gameObject);
				}
			}
			return tree;
		}

		// Sends Awake/OnEnable/OnDisable to the components below whose active state changed.
		internal void RefreshTree()
		{
			foreach (GameObject go in Tree())
			{
				foreach (Component c in go.m_components.ToArray())
				{
					c.Refresh();
				}
			}
		}

		internal Component Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		// By class name: the component whose class, or one of its bases, has that name.
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in m_components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		// This object and those below it; inactive ones only if asked, as in Unity.
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			if (includeInactive || ActiveChain())
			{
				Collect(found, includeInactive);
			}
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.m_children)
			{
				if (includeInactive || child.gameObject.m_activeSelf)
				{
					child.gameObject.Collect(found, includeInactive);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Adds the components it requires ([RequireComponent]) first, its serialized fields as Unity's serializer leaves them
		// (Serialized.FillDefaults); Awake and OnEnable run now if the object is active.
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.m_type) == null)
				{
					AddComponent(required.m_type);
				}
			}
			Component component = Attach((Component)Activator.CreateInstance(componentType, true));
			Serialized.FillDefaults(component);
			component.Refresh();
			return component;
		}

		public Component AddComponent(string className)
		{
			Type type = Serialized.ComponentType(className);
			if (type == null)
			{
				Debug.LogError("Can't add component because class '" + className + "' doesn't exist!");
				return null;
			}
			return AddComponent(type);
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Send(methodName, value, true, options);
		}

		// Calls the method on every MonoBehaviour of this object that has it (of any visibility); inactive objects get nothing.
		void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_components.ToArray())
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour != null && !behaviour.m_destroyed && Messages.Call(behaviour, methodName, value, hasValue))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// By name, or by path ("Parent/Child") from a root; active objects only.
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (go.name == path[0] && go.activeInHierarchy && (path.Length == 1 || go.transform.m_parent == null))
				{
					Transform found = path.Length == 1 ? go.transform : go.transform.Find(name.TrimStart('/').Substring(path[0].Length + 1));
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
