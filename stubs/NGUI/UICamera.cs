using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : UnityEngine.MonoBehaviour
{
	public static bool Raycast(Vector3 inPos, ref RaycastHit hit) { throw new System.NotImplementedException(); }
}
