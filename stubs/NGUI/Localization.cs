using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Localization : UnityEngine.MonoBehaviour
{
	public static Localization instance { get; set; }
	public string currentLanguage { get; set; }
	public static string Localize(string key) { throw new System.NotImplementedException(); }
}
