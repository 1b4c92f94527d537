using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : UnityEngine.MonoBehaviour
{
	public static Hashtable Hash(params object[] args) { throw new System.NotImplementedException(); }
	public static void MoveTo(GameObject target, Hashtable args) { throw new System.NotImplementedException(); }
	public static void ScaleTo(GameObject target, Hashtable args) { throw new System.NotImplementedException(); }
	public static void ShakePosition(GameObject target, Hashtable args) { throw new System.NotImplementedException(); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time) { throw new System.NotImplementedException(); }
	public static GameObject CameraFadeAdd(Texture2D texture) { throw new System.NotImplementedException(); }
	public static void CameraFadeFrom(Hashtable args) { throw new System.NotImplementedException(); }
	public enum EaseType
	{
		easeInOutQuad,
		easeOutCubic,
		easeOutQuart,
		easeInOutQuint,
		linear,
	}
}
