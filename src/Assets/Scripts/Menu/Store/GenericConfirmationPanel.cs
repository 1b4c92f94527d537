using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericConfirmationPanel : UI
{
	public event Action OnYesEvent;
	public bool ShowMessage(string title, string message) { throw new System.NotImplementedException(); }
}
