using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplodingDebris : UnityEngine.MonoBehaviour
{
	public void Explode(float intensity) { throw new System.NotImplementedException(); }
	public void Rearm() { throw new System.NotImplementedException(); }
}
