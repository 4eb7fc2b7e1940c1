/// <summary>
/// Callbacks for the end of a pathfinder walk: target reached, or failed.
/// </summary>
public interface IMouseMover {
	void Arrived();
	void Failed();
}
