/// <summary>
/// Anything with an integer value.
/// </summary>
public interface IValuable {
	int Value { get; }
}
