/*
 * A buyable stock entry: cost, wealth, amounts, category, names and icon, plus tooltip members.
 */
using UnityEngine;

public interface IStockable : ITooltipped {
	int Cost { get; }
	int Wealth { get; }
	int StartAmount { get; }
	int Availability { get; }
	StockCategory Category { get; }
	string ShortName { get; }
	string FullName { get; }
	Texture2D Icon { get; }
	void Buy();
}
