using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TMNController : UnityEngine.MonoBehaviour
{
	public MapNav map;
	protected GameObject mSelectedGameObject;
	public virtual void Start() { throw new System.NotImplementedException(); }
	public virtual void OnClick() { throw new System.NotImplementedException(); }
	protected virtual void OnNaviUnitClick(GameObject unitGo) { throw new System.NotImplementedException(); }
	protected virtual void OnClearNaviUnitSelection(GameObject clickedAnotherUnit) { throw new System.NotImplementedException(); }
}
