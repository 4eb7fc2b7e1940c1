/// <summary>
/// Ground tile kinds; Path treats DirtPath and CobblePath as path tiles, and Grass is the default.
/// </summary>
public enum TileType { NONE, Grass, DirtPath, CobblePath }
