using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PinchGesture : Gesture
{
	public float Delta { get; set; }
}
