using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PluginController
{
	public static int playerLevel() { throw new System.NotImplementedException(); }
	public static void load() { throw new System.NotImplementedException(); }
}
