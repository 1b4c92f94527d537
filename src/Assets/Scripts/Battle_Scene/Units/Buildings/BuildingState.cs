/// <summary>
/// Declares no named members, so every value is a bare underlying int.
/// </summary>
public enum BuildingState
{
}
