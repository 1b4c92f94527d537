using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TEAM
{
	public const int BLUE = 1;
}
