/// <summary>
/// Three states for a prize: HIDDEN, AVAILABLE and OWNED.
/// </summary>
public enum PrizeStatus { HIDDEN, AVAILABLE, OWNED }
