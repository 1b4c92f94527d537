using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MonoRandom
{
	public static int randomSeed;
	public static int seed;
	public static int fetchRandom(int min, int max) { throw new System.NotImplementedException(); }
}
