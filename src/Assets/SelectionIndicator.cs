using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectionIndicator : UnityEngine.MonoBehaviour
{
	public void Show(Transform target) { throw new System.NotImplementedException(); }
	public void changeLayer(int layer) { throw new System.NotImplementedException(); }
}
