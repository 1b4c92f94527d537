using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
}
