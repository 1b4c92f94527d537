public enum BuildingState
{
	Constructing,
	Built,
	Damaged,
	Destroyed,
}
