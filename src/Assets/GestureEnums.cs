/// <summary>
/// Enumerations shared across the game for gesture and finger input phases, factions, actions,
/// resources, technologies, unit and building types, village upgrades and web request errors. Most
/// values are implicit, so an entry's number depends on its position, and inserting or reordering
/// entries changes the stored number of every later one. Some entries are aliases that share
/// another entry's number.
/// </summary>
public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended
	
}

[System.Serializable]
public enum Faction
{
	England,
	France,
	Hapsburgs,
	Spain,
	Swiss,
	/// <summary>
	/// Any is numbered 5, after the five named factions.
	/// </summary>
	Any
}

public enum FingerHoverPhase
{
	None,
	Enter,
	Exit
}

public enum FingerMotionPhase
{
	None,
	Started,
	Updated,
	Ended
}

public enum GameAction
{
	Delay,
	Move,
	Attack,
	Garrison,
	Train,
	Capture,
	Build,
	Merge,
}

public enum GestureRecognitionState
{
	Ready,
	Started,
	InProgress,
	Failed,
	Ended,
	/// <summary>
	/// Recognized has the same number as Ended, so a check against either name matches both.
	/// </summary>
	Recognized = Ended,
}

public enum GestureResetMode
{
	Default,
	NextFrame,
	EndOfTouchSequence,
}

public enum ResourceType
{
	None,	
	Food,
	Wood,
	Gold,	
	
}

[System.Serializable]
public enum Tech
{
	Farming,
	Forestry,
	Mining,
	Ballistics,
	Forging,
	Husbandry,
	Engineering,
	/// <summary>
	/// These aliases share a number with an earlier tech, so converting them to int cannot tell
	/// them apart.
	/// </summary>
	Fletching = Ballistics,
	Bowyer = Ballistics,
	Blacksmith = Forging,
	HorseBreeding = Husbandry,
	Stables = Husbandry,
	EngineerGuild = Engineering
}

public enum Themes
{
	Winter,
	Default,
}

[System.Serializable]
public enum UnitEventCode
{
	None,
	MoveComplete,
	AttackComplete,
	Selected,
	Deselected,
}

[System.Serializable]
public enum UnitType
{
	// Common Units
	// Level One basic
	Peasant,
	Pikeman,
	Archer,
	Trebuchet,
	// Level Two advanced
	Hero,
	MountedArcher,
	BatteringRam,
	Swordsman,
	Hermandad,
	HeavyInfantry,
	// Level Three specialists
	MoorArcherSpecial,
	KnightSpecialFrance,
	ArcherSpecialEngland,
	PikemanSpecialHapsburgs,
	HeavyCavalry,
	LightCavalry,
	Knight,
	Catapult,
	
	// Mercenaries
	ArcherSpecialMercenary,
	KnightSpecialMercenary,
	MoorArcherMercenary,
	PikemanMercenary,
	
	// Mods & Promos
	PeasantSpecial,
	Crossbowman,
	LightInfantry,
	EnglishUnit,
	FrenchUnit,
	GermanUnit,
	SpainUnit,
	
	//level 4
	//Town
	Town,
	Blacksmith,
	Bowyer,
	Engineer,
	Mill,
	Farm,
	WatchTower,
	SawMill,
	LumberCamp,
	GoldMine,
	MineShaft,
	Stable,
	/// <summary>
	/// None is 41, not 0, so default(UnitType) is Peasant.
	/// </summary>
	None
}

[System.Serializable]
public enum VillageUpgrade
{
	None,
	Farm,
	Market,
	Keep,
	Lumbermill,
}

public enum WebServerError {
	Unknown,
	InvalidRequest,
	WWWError,
}
