using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TestGameController
{
	public enum GameType
	{
		Online,
	}
}
