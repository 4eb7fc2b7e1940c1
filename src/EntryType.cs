/// <summary>
/// A plain enum of nine named entry kinds, numbered from 0.
/// </summary>
public enum EntryType { NoGrave, NotExpensiveEnough, CantReach, MagicItem, LikeSatisfied, DislikeUnsatisfied, NiceThing, But, Zombies }
