using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Soundbank : UnityEngine.MonoBehaviour
{
	public AudioClip[] m_clangingSounds;
	public AudioClip getSound(bool battle) { throw new System.NotImplementedException(); }
}
