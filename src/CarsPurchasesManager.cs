using UnityEngine;

/// <summary>
/// Sells the trucks of the main menu. prices and coinTypes are indexed by truck.
/// </summary>
public class CarsPurchasesManager : PurchasesManager
{
	public int[] prices;
	
	public CoinType[] coinTypes;

	public int GetPrice(int car)
	{
		return prices[car];
	}

	public CoinType GetCoinType(int car)
	{
		return coinTypes[car];
	}

	/// <summary>
	/// Buys the truck when the player has enough coins (or nuts) for it and saves the progress.
	/// Returns false, changing nothing, when the player can't afford it.
	/// </summary>
	public bool TryToPurchase(int car)
	{
		int price = GetPrice(car);

		if (GetCoinType(car) == CoinType.NORMAL) {
			if (SingletonManager.Instance.CoinsEarned < price) {
				return false;
			}
			SingletonManager.Instance.CoinsEarned -= price;
		}
		else {
			if (SingletonManager.Instance.PremiumCoinsEarned < price) {
				return false;
			}
			SingletonManager.Instance.PremiumCoinsEarned -= price;
		}

		switch (car) {
			case 0:
				SingletonManager.Instance.Car00Purchased = 1;
				break;
			case 1:
				SingletonManager.Instance.Car01Purchased = 1;
				break;
			case 2:
				SingletonManager.Instance.Car02Purchased = 1;
				break;
			case 3:
				SingletonManager.Instance.Car03Purchased = 1;
				break;
		}

		SingletonManager.Instance.SaveData();
		return true;
	}
}
