using UnityEngine;

/// <summary>
/// Base of the managers that sell things for the game's own currencies
/// </summary>
public class PurchasesManager : MonoBehaviour
{
	/// <summary>
	/// NORMAL are coins, PREMIUM are nuts (the premium coins)
	/// </summary>
	public enum CoinType
	{
		NORMAL,
		PREMIUM
	}
}
