using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; set; }
		public Transform transform { get; set; }
		public string tag { get; set; }
		public Renderer renderer { get; set; }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get; set; }
		public AudioSource audio { get; set; }
		public Camera camera { get; set; }
		public Animation animation { get; set; }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public Component GetComponent(Type type) { throw new System.NotImplementedException(); }
		public Component GetComponent(string type) { throw new System.NotImplementedException(); }
		public Component GetComponentInChildren(Type t) { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public Component[] GetComponentsInChildren(Type t) { throw new System.NotImplementedException(); }
		public bool CompareTag(string tag) { throw new System.NotImplementedException(); }
		public void SendMessage(string methodName) { throw new System.NotImplementedException(); }
	}
}
