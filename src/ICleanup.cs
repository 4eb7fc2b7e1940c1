/// <summary>
/// Two teardown hooks; the implementers here register themselves with TimeManager in Start.
/// </summary>
public interface ICleanup {
	void Cleanup();
	void CleanupForLoad();
}
