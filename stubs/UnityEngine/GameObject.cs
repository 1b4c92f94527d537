using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public GameObject(string name) { }
		public Transform transform { get; set; }
		public GameObject gameObject { get; set; }
		public bool activeSelf { get; set; }
		public bool activeInHierarchy { get; set; }
		public Renderer renderer { get; set; }
		public Collider collider { get; set; }
		public Camera camera { get; set; }
		public Light light { get; set; }
		public void SetActive(bool value) { throw new System.NotImplementedException(); }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public Component GetComponent(Type type) { throw new System.NotImplementedException(); }
		public Component GetComponent(string type) { throw new System.NotImplementedException(); }
		public T GetComponentInChildren<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
		public T[] GetComponents<T>() { throw new System.NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new System.NotImplementedException(); }
		public Component AddComponent(Type componentType) { throw new System.NotImplementedException(); }
		public Component AddComponent(string className) { throw new System.NotImplementedException(); }
		public void SendMessage(string methodName) { throw new System.NotImplementedException(); }
		public static GameObject Find(string name) { throw new System.NotImplementedException(); }
		public static GameObject FindGameObjectWithTag(string tag) { throw new System.NotImplementedException(); }
	}
}
