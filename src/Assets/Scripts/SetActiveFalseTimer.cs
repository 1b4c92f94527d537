using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetActiveFalseTimer : UnityEngine.MonoBehaviour
{
	public void StartTimer(float time) { throw new System.NotImplementedException(); }
}
