using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VolumeAdust : UnityEngine.MonoBehaviour
{
	public static VolumeAdust Instance { get; set; }
	public void StartTimer(bool fadeIn) { throw new System.NotImplementedException(); }
}
