using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamepadManager : UnityEngine.MonoBehaviour
{
	public static GamepadManager Instance { get; set; }
	public void Push(UI ui) { throw new System.NotImplementedException(); }
	public void Pop(UI ui) { throw new System.NotImplementedException(); }
	public object SecondItem() { throw new System.NotImplementedException(); }
	public int StackCount() { throw new System.NotImplementedException(); }
}
