using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIImageButton : UnityEngine.MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public bool isEnabled { get; set; }
	protected virtual void OnPress(bool pressed) { throw new System.NotImplementedException(); }
	protected virtual void UpdateImage() { throw new System.NotImplementedException(); }
}
