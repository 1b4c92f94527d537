using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventHitBuilder
{
	public EventHitBuilder SetEventCategory(string eventCategory) { throw new System.NotImplementedException(); }
	public EventHitBuilder SetEventAction(string eventAction) { throw new System.NotImplementedException(); }
	public EventHitBuilder SetEventLabel(string eventLabel) { throw new System.NotImplementedException(); }
	public EventHitBuilder SetEventValue(long eventValue) { throw new System.NotImplementedException(); }
}
