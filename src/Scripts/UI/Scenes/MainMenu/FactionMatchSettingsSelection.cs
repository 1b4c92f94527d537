using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FactionMatchSettingsSelection : MatchSettingsSelection
{
	public bool IsCurrentFactionLocked() { throw new System.NotImplementedException(); }
	public void ShowSelection(bool show) { throw new System.NotImplementedException(); }
}
