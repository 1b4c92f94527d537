/// <summary>
/// One unit in the autosave; its rotation's four parts and its health are kept as strings.
/// </summary>
public class SavedUnit
{
	public string rotX;
	public string rotY;
	public string rotZ;
	public string rotW;
	public string health;
	public int playerTeam;
	public string unitType;
	public bool turnDone;
	public bool isBeingBuilded;
	public bool isBuilding;
	public int level;
	public string node;
}
