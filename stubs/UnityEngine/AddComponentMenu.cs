using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
