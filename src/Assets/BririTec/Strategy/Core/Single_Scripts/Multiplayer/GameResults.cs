using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameResults
{
	public BattlePlayer winner;
}
