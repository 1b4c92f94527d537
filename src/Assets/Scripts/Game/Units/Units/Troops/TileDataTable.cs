// The rules of each terrain: what a step onto it costs and the attack and defense bonuses it gives
// (fractions: 0.25f is +25%, as InfoPanel shows them and Troop.GetDamageTo adds them to its tile modifier).
public static class TileDataTable
{
	public static float getMoveCostFor(TileNode.TerrainType terrain)
	{
		switch(terrain)
		{
		case TileNode.TerrainType.Woods:
			return 2f;
		case TileNode.TerrainType.Mountains:
			return 3f;
		case TileNode.TerrainType.River:
			return 4f;
		case TileNode.TerrainType.Border:
			return 99f;
		default:
			return 1f;
		}
	}

	public static float getAtkBonusFor(TileNode.TerrainType terrain)
	{
		switch(terrain)
		{
		case TileNode.TerrainType.Mountains:
			return 0.25f;
		case TileNode.TerrainType.River:
			return -0.25f;
		default:
			return 0f;
		}
	}

	public static float getDefBonusFor(TileNode.TerrainType terrain)
	{
		switch(terrain)
		{
		case TileNode.TerrainType.Woods:
			return 0.25f;
		case TileNode.TerrainType.Mountains:
			return 0.5f;
		case TileNode.TerrainType.River:
			return -0.25f;
		default:
			return 0f;
		}
	}
}
