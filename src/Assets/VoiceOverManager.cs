using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VoiceOverManager : UnityEngine.MonoBehaviour
{
	public static VoiceOverManager Instance { get; set; }
	public void loadBank() { throw new System.NotImplementedException(); }
	public AudioClip getFrenchVO(bool battle) { throw new System.NotImplementedException(); }
	public AudioClip getEnglishVO() { throw new System.NotImplementedException(); }
	public AudioClip getSpanishVO() { throw new System.NotImplementedException(); }
	public AudioClip getGermanVO() { throw new System.NotImplementedException(); }
}
