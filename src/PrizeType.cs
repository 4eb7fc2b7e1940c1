/// <summary>
/// The three prize kinds: POWERUP, MAGICSET and ZOMBGON.
/// </summary>
public enum PrizeType { POWERUP, MAGICSET, ZOMBGON }
