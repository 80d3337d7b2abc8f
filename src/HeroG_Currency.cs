/// <summary>
/// Lists three currencies, money, badges and gems; Money is the default.
/// </summary>
public enum HeroG_Currency { Money, Badge, Gem }
