using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public string text { get; set; }
	public UIFont font { get; set; }
}
