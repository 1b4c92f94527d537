// The capital's levels, numbered as its Building.Level: it upgrades from the town to the Keep, then to the Castle.
public enum CapitalLevel
{
	Town = 1,
	Keep = 2,
	Castle = 3,
}
