using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, System.Collections.IEnumerable
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; }
		public Transform parent { get; set; }
		public Vector3 forward { get; set; }
		public Vector3 up { get; set; }
		public Matrix4x4 worldToLocalMatrix { get; set; }
		public Matrix4x4 localToWorldMatrix { get; set; }
		public Transform Find(string name) { throw new System.NotImplementedException(); }
		public Transform FindChild(string name) { throw new System.NotImplementedException(); }
		public Transform GetChild(int index) { throw new System.NotImplementedException(); }
		public void LookAt(Vector3 worldPosition) { throw new System.NotImplementedException(); }
		public void Rotate(Vector3 eulerAngles) { throw new System.NotImplementedException(); }
		public void Rotate(Vector3 axis, float angle) { throw new System.NotImplementedException(); }
		public IEnumerator GetEnumerator() { throw new System.NotImplementedException(); }
	}
}
