using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TileDataTable
{
	public static float getMoveCostFor(TileNode.TerrainType terrain) { throw new System.NotImplementedException(); }
	public static float getAtkBonusFor(TileNode.TerrainType terrain) { throw new System.NotImplementedException(); }
	public static float getDefBonusFor(TileNode.TerrainType terrain) { throw new System.NotImplementedException(); }
}
