using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class GestureRecognizerTS<T> : GestureRecognizer
{
	public event GestureEventHandler OnGesture;
	public delegate void GestureEventHandler(T gesture);
}
