/// <summary>
/// Integer codes for job types; JobNPC treats any type but NORMAL as rich.
/// </summary>
public static class JobType {
	public const int NORMAL = 0, AVERAGE = 1, RICH = 2, SUPERRICH = 3;
}
