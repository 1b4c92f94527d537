using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericAudioManager : UnityEngine.MonoBehaviour
{
	public void Play() { throw new System.NotImplementedException(); }
	public void FadeIn(float duration) { throw new System.NotImplementedException(); }
	public void FadeOut(float duration) { throw new System.NotImplementedException(); }
}
