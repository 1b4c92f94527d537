using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GPGManager : UnityEngine.MonoBehaviour
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
}
