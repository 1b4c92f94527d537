using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Utilities
{
	public static bool CheckForInternet() { throw new System.NotImplementedException(); }
	public static bool IsDeviceShield() { throw new System.NotImplementedException(); }
}
