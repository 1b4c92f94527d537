using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICheckbox : UnityEngine.MonoBehaviour
{
	public bool isChecked { get; set; }
}
