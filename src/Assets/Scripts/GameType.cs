using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameType
{
	public const int Campaign = 0;
	public const int SinglePlayer = 0;
	public const int SINGLE_PLAYER = 0;
	public const int Multiplayer = 1;
	public const int PASS_N_PLAY = 1;
	public const int OFFLINE_PLAYER = 1;
	public const int ONLINE = 2;
	public const int Championship = 3;
}
