using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : UnityEngine.MonoBehaviour
{
	public AnimationCurve animationCurve;
	public float delay;
	public float duration;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public void Play(bool forward) { throw new System.NotImplementedException(); }
	public void Reset() { throw new System.NotImplementedException(); }
}
