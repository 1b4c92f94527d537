// Stand-in for UnityEngine.Object: a name, Unity's "destroyed equals null" comparison, Destroy at the end of the frame,
// DontDestroyOnLoad, Instantiate (a deep copy of a GameObject hierarchy) and FindObjectOfType(s) over the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// Takes effect at the end of the frame in which the (scaled) delay has passed.
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
			{
				EngineHost.s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		// Destroys at once: a GameObject with its children and components (OnDisable on all, then OnDestroy on all).
		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = go.Tree();
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						c.Disable();
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						c.Destroyed();
					}
				}
				go.transform.Detach();
				foreach (GameObject g in tree)
				{
					g.m_destroyed = true;
					foreach (Component c in g.m_components)
					{
						c.m_destroyed = true;
					}
				}
				EngineHost.s_objects.RemoveAll(g => g.m_destroyed);
			}
			else if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
			}
			else if (component != null)
			{
				component.Disable();
				component.Destroyed();
				component.gameObject.m_components.Remove(component);
				component.m_destroyed = true;
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		// A copy of the original's whole GameObject (named "<name>(Clone)", a root of the scene) with copies of its serialized
		// fields in which references into the copied hierarchy point at the copies; Awake/OnEnable run once it is complete.
		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root;
			EngineHost.s_suspend++;
			try
			{
				root = CloneTree(source, null, map);
				Func<Object, Object> remap = o => { Object to; return map.TryGetValue(o, out to) ? to : o; };
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					Component from = pair.Key as Component;
					if (from != null && !(from is Transform))
					{
						Serialized.CopyFields(from, pair.Value, remap);
					}
				}
				root.name = source.name + "(Clone)";
				root.transform.position = placed ? position : source.transform.position;
				root.transform.rotation = placed ? rotation : source.transform.rotation;
			}
			finally
			{
				EngineHost.s_suspend--;
			}
			root.RefreshTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_activeSelf = source.m_activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.Attach(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (!(c is Transform))
				{
					map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				}
			}
			foreach (Transform child in source.transform.m_children)
			{
				CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		// Only objects of active GameObjects of the scene (not prefabs), in creation order; the array has the asked type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go))
					{
						found.Add(go);
					}
					foreach (Component c in go.m_components)
					{
						if (type.IsInstanceOfType(c))
						{
							found.Add(c);
						}
					}
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}
}
