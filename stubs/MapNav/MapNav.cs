using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapNav : UnityEngine.MonoBehaviour
{
	public static MapNav Instance { get; private set; }
	public TileNode[] nodes;
	public TileNode this[int idx] { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	public TileNode GetTileAtPos(Vector3 pos) { throw new System.NotImplementedException(); }
	public TileNode GetTileAtPos(Vector3 pos, float maxDistance) { throw new System.NotImplementedException(); }
	public TileNode[] GetPath(TileNode fromNode, TileNode toNode, TileNode.TileType validNodesLayer, int team, bool useActualMoveCost) { throw new System.NotImplementedException(); }
}
