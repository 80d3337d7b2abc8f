/// <summary>
/// Declares four ally team slots and five paper-doll fitting parts, such as head and weapon.
/// </summary>
public enum AllyTeamType
{
    Hero, Front, Center, Back
}

public enum PaperDollFittingType
{
    Head, Body, Weapon, Wind, Tail
}
