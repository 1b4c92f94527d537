// Stand-in for UnityEngine.Component and Behaviour: a part of a GameObject, with Unity 4's shortcuts to its siblings
// (renderer, collider, audio...), lookups handed on to the GameObject, and Behaviour's enabled flag.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		public Component GetComponentInChildren(Type t)
		{
			Component[] all = GetComponentsInChildren(t);
			return all.Length > 0 ? all[0] : null;
		}

		public Component[] GetComponentsInChildren(Type t)
		{
			return Array.FindAll(m_gameObject.GetComponentsInChildren<Component>(), t.IsInstanceOfType);
		}

		/// <summary>
		/// A tag that is not defined just gives false in this stub, unlike Unity, which throws.
		/// </summary>
		public bool CompareTag(string tag) { return m_gameObject.tag == tag; }
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }

		// The lifecycle, which only MonoBehaviour fills: catch up with the object's active state, then leave the object.
		internal virtual void Refresh() { }
		internal virtual void Disable() { }
		internal virtual void Destroyed() { }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				m_enabled = value;
				Refresh();
			}
		}
	}
}
