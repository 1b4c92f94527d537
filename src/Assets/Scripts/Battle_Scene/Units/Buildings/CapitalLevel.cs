/// <summary>
/// Declares no named levels, so every value is a bare underlying int.
/// </summary>
public enum CapitalLevel
{
}
