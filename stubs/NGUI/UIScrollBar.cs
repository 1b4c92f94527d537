using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : UnityEngine.MonoBehaviour
{
	public float alpha { get; set; }
	public float barSize { get; set; }
	public float scrollValue { get; set; }
	public UIWidget foreground { get; set; }
}
