using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SceneControl
{
	public static string toLoad;
	public static bool fromLevel;
	public static bool fromLevelEnd;
	public static int lastCampaign;
}
