using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NaviUnit : UnityEngine.MonoBehaviour
{
	public TileNode.TileType tileLevel;
	public TileNode node { get; set; }
	public int Team { get; set; }
	public UnitEventDelegate onUnitEvent;
	public static NaviUnit Spawn(GameObject unitFab, TileNode node) { throw new System.NotImplementedException(); }
	public static Vector3 getPositionOnTile(TileNode node) { throw new System.NotImplementedException(); }
	public virtual void Init(UnitEventDelegate callback) { throw new System.NotImplementedException(); }
	public void LinkWith(TileNode targetNode) { throw new System.NotImplementedException(); }
	public bool MoveTo(MapNav map, TileNode fromNode, TileNode targetNode, ref int moves, bool ignoreMoveCost) { throw new System.NotImplementedException(); }
	protected virtual void OnMovementComplete() { throw new System.NotImplementedException(); }
	public delegate void UnitEventDelegate(NaviUnit unit, int eventCode);
}
