using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapUnitDeathAnimator : UnityEngine.MonoBehaviour
{
	public float m_deathDelay;
}
