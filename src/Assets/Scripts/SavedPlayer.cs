/*
 * One player's resources, tallies and progress in the autosave, written by SaveSystem through its
 * public fields.
 */
using System.Collections.Generic;

public class SavedPlayer
{
	public int team;
	public int gold;
	public int wood;
	public int mercenaryPoints;
	public int kills;
	public int researches;
	public int captures;
	public int techPoints;
	public List<int> techTree;
	public List<bool> skillList;
}
