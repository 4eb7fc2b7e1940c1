/// <summary>
/// Four stock categories: None, Headstone, Structure and Flower.
/// </summary>
public enum StockCategory { None, Headstone, Structure, Flower }
