using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ParticleManager
{
	public static void CreateConstructionDust(Vector3 position) { throw new System.NotImplementedException(); }
	public static void CreateDamageFx(Building building) { throw new System.NotImplementedException(); }
}
