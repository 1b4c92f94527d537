using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMove : UnityEngine.MonoBehaviour
{
	public bool allowInput;
}
