using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionParticleController : UnityEngine.MonoBehaviour
{
	public void SetIntensity(float intensity) { throw new System.NotImplementedException(); }
}
