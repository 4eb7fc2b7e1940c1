/// <summary>
/// Anything that can be triggered with an integer id.
/// </summary>
public interface IEvent {
	void Trigger(int id);
}
