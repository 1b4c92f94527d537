// The rules of each terrain: what a step onto it costs and the attack and defense bonuses it gives
// (fractions: 0.25f is +25%, as InfoPanel shows them and Troop.GetDamageTo adds them to its tile modifier).
public static class TileDataTable
{
	// move cost, attack bonus, defense bonus
	static float[] Rules(TileNode.TerrainType terrain)
	{
		switch(terrain)
		{
		case TileNode.TerrainType.Woods:
			return new float[] { 2f, 0f, 0.25f };
		case TileNode.TerrainType.Mountains:
			return new float[] { 3f, 0.25f, 0.5f };
		case TileNode.TerrainType.River:
			return new float[] { 4f, -0.25f, -0.25f };
		case TileNode.TerrainType.Border:
			return new float[] { 99f, 0f, 0f };
		default:
			return new float[] { 1f, 0f, 0f };
		}
	}

	public static float getMoveCostFor(TileNode.TerrainType terrain)
	{
		return Rules(terrain)[0];
	}

	public static float getAtkBonusFor(TileNode.TerrainType terrain)
	{
		return Rules(terrain)[1];
	}

	public static float getDefBonusFor(TileNode.TerrainType terrain)
	{
		return Rules(terrain)[2];
	}
}
