using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : UnityEngine.MonoBehaviour
{
	public static GlobalTouchFilterDelegate GlobalTouchFilter { get; set; }
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);
}
