using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericMessagePanel : UI
{
	public event Action OnConfirmEvent;
	public bool ShowMessage(string title, string message, string buttonLabel) { throw new System.NotImplementedException(); }
	public void AddUIToClose(UI ui) { throw new System.NotImplementedException(); }
	public void AddUIToOpen(UI ui) { throw new System.NotImplementedException(); }
}
