using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenRaycaster : UnityEngine.MonoBehaviour
{
	public LayerMask IgnoreLayerMask;
}
