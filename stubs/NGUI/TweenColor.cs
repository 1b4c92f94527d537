using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from;
	public Color to;
}
