/// <summary>
/// Named integer IDs, one for each GUI window, kept distinct here.
/// </summary>
public class WindowID {
	public const int ToolSelectionPopup = 0;
	public const int TimeManagerDebug = 1;
	public const int Tutorials = 2;
	public const int GridEditor = 3;
}
