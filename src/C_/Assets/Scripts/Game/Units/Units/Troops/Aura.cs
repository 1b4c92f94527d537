using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Aura : UnityEngine.MonoBehaviour
{
}
