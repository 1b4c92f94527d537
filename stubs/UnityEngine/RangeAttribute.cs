using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
