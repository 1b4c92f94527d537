using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GPGRoom
{
	public string roomId { get; set; }
}
