using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;
}
