using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelTheme : UnityEngine.MonoBehaviour
{
	public Themes selectTheme;
	public int getTheme() { throw new System.NotImplementedException(); }
	public void EnableGrass() { throw new System.NotImplementedException(); }
	public void DisableGrass() { throw new System.NotImplementedException(); }
}
