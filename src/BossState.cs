/// <summary>
/// The states a boss job can be in; JobNPC offers a boss only while it is Available.
/// </summary>
public enum BossState { Unreachable, Available, Accepted, Selling, InTransit, Unlocked, Buried, Complete, Failed }
