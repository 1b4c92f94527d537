using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingOverlayPanel : UI
{
	public void ShowMessage() { throw new System.NotImplementedException(); }
	public void ShowMessage(string message) { throw new System.NotImplementedException(); }
}
