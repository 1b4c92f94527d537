using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrategyAudioManager : GenericAudioManager
{
	public static StrategyAudioManager Instance { get; set; }
	public void StartInstance() { throw new System.NotImplementedException(); }
	public void PlayResultClip(bool win) { throw new System.NotImplementedException(); }
}
