using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragGesture : Gesture
{
	public Vector2 DeltaMove { get; set; }
}
