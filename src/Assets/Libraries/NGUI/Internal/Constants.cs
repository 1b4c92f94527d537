/// <summary>
/// Color preset names, with Default as the zero value.
/// </summary>
public enum ColorPresets
{
    Default,
    Greenish1,
    Greenish2,
    Greenish3,
    Greenish4,
    Yellowish1,
    Yellowish2,
    Brownish,
}
