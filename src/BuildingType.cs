/// <summary>
/// Lists ten building kinds, from barrack and warehouse to the store.
/// </summary>
public enum BuildingType
{
    Barrack, Warehouse, Hatchery, Technology, Smithy, Teleport, HeroHouse, Altar, MailBox, HeroG_Store
}
