using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : UnityEngine.MonoBehaviour
{
	public Color color { get; set; }
	public float alpha { get; set; }
}
