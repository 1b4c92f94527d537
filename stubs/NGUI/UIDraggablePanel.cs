using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanel : UnityEngine.MonoBehaviour
{
	public void ResetPosition() { throw new System.NotImplementedException(); }
}
