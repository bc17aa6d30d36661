public enum ObjectType
{
    Save,
    Kill
}

/// <summary>
/// in the order of ThemeController's object materials.
/// </summary>
public enum ObjectColor
{
    KillColor,
    SaveColor,
    DarkColor,
    LightColor,
    DoorColor,
    WaterColor,
    HoleColor
}
