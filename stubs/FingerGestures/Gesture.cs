using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Gesture
{
	public RaycastHit Hit;
}
