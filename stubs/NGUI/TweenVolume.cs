using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenVolume : UITweener
{
	public static TweenVolume Begin(GameObject go, float duration, float targetVolume) { throw new System.NotImplementedException(); }
}
