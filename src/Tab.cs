/// <summary>
/// Two tab values: System and Options.
/// </summary>
public enum Tab { System, Options }
