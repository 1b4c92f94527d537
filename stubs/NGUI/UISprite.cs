using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
	public void MakePixelPerfect() { throw new System.NotImplementedException(); }
}
