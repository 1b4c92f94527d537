using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbilityEntry : UnityEngine.MonoBehaviour
{
	public UILabel m_name;
	public UILabel m_description;
	public UISprite m_icon;
}
