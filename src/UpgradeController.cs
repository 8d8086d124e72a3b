/*
 * Applies bought upgrade levels to the selected car and charges for new ones. ApplyUpgrade reads
 * four stored levels per car (life, fuel, control, power) from the singleton and adds the matching
 * entries of upgrades to the health and car controllers. Prices are indexed by upgrade level; the
 * last premiumCoinsUpgrade levels are paid in premium coins and the rest in regular coins.
 * CanUpgrade checks and deducts the balance. When the balance is short on mobile, it offers the
 * first package, in list order, that covers the price, and OnBuyMoreCoinsDialogComplete starts the
 * purchase stored in PackageToBuy.
 */
using UnityEngine;

public class UpgradeController : MonoBehaviour
{
	/// <summary>
	/// Indexed by upgrade level: upgrades[i] holds the bonus added for level i of each category.
	/// </summary>
	public Upgrade[] upgrades;
	
	public int[] prices;
	
	/// <summary>
	/// Number of levels at the end of prices that cost premium coins instead of regular coins.
	/// </summary>
	public int premiumCoinsUpgrade;

	// Use this for initialization
	void Start () 
	{
		SingletonManager.Instance.upgradeController = this;
		DontDestroyOnLoad(this.gameObject);
	}
	
	/// <summary>
	/// Only car indexes 0 to 3 are handled; any other selected car gets no bonus.
	/// </summary>
	public void ApplyUpgrade()
	{
		//Compare with the current index car		
		if(SingletonManager.Instance.indexSelectedCar == 0)
		{
			// Each category uses its own level, and the fuel level selects three fields at once.
			// Values are added to the current stats, so each call stacks the bonus again on top of
			// what is already there.
			SingletonManager.Instance.healthController.MaxLifePoints += upgrades[SingletonManager.Instance.Car00Life].life;
			SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car00Fuel].maxFuel;
			SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car00Fuel].TimeSubFuelIdle;
			SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car00Fuel].TimeSubFuelMoving;
			SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car00Control].torqueOnAir;
			SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car00Control].suspension;
			SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car00Power].maxTorqueAccelerate;
			SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car00Power].maxTorqueDecelerate;
			SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car00Power].maxTorqueBreak;			
		}
		else if(SingletonManager.Instance.indexSelectedCar == 1)
		{
			SingletonManager.Instance.healthController.MaxLifePoints += upgrades[SingletonManager.Instance.Car01Life].life;
			SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car01Fuel].maxFuel;
			SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car01Fuel].TimeSubFuelIdle;
			SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car01Fuel].TimeSubFuelMoving;
			SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car01Control].torqueOnAir;
			SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car01Control].suspension;
			SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car01Power].maxTorqueAccelerate;
			SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car01Power].maxTorqueDecelerate;
			SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car01Power].maxTorqueBreak;
		}
		else if(SingletonManager.Instance.indexSelectedCar == 2)
		{
			SingletonManager.Instance.healthController.MaxLifePoints += upgrades[SingletonManager.Instance.Car02Life].life;
			SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car02Fuel].maxFuel;
			SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car02Fuel].TimeSubFuelIdle;
			SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car02Fuel].TimeSubFuelMoving;
			SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car02Control].torqueOnAir;
			SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car02Control].suspension;
			SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car02Power].maxTorqueAccelerate;
			SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car02Power].maxTorqueDecelerate;
			SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car02Power].maxTorqueBreak;
		}
		else if(SingletonManager.Instance.indexSelectedCar == 3)
		{
			SingletonManager.Instance.healthController.MaxLifePoints += upgrades[SingletonManager.Instance.Car03Life].life;
			SingletonManager.Instance.carController.maxFuel += upgrades[SingletonManager.Instance.Car03Fuel].maxFuel;
			SingletonManager.Instance.carController.timeSubFuelIdle += upgrades[SingletonManager.Instance.Car03Fuel].TimeSubFuelIdle;
			SingletonManager.Instance.carController.timeSubFuelMoving += upgrades[SingletonManager.Instance.Car03Fuel].TimeSubFuelMoving;
			SingletonManager.Instance.carController.torqueOnAir += upgrades[SingletonManager.Instance.Car03Control].torqueOnAir;
			SingletonManager.Instance.carController.suspension += upgrades[SingletonManager.Instance.Car03Control].suspension;
			SingletonManager.Instance.carController.maxTorqueAccelerate += upgrades[SingletonManager.Instance.Car03Power].maxTorqueAccelerate;
			SingletonManager.Instance.carController.maxTorqueDecelerate += upgrades[SingletonManager.Instance.Car03Power].maxTorqueDecelerate;
			SingletonManager.Instance.carController.maxTorqueBreak += upgrades[SingletonManager.Instance.Car03Power].maxTorqueBreak;
		}
		
	}
	
	public int CalculatePrice(int carUpgrade)
	{
		int itemPrice = 0;
		
		// Levels at or past the end of the table cost 0; a negative level throws.
		if(carUpgrade < prices.Length)
			itemPrice = prices [carUpgrade];
		
		return itemPrice;
	}
	
	public bool isNextUpgradeNormal(int carUpgrade)
	{
		// With 10 prices and premiumCoinsUpgrade 3, levels 0 to 6 are normal and levels 7 and up
		// are premium.
		if (carUpgrade < (prices.Length - premiumCoinsUpgrade))
			return true;
		else if (carUpgrade >= (prices.Length - premiumCoinsUpgrade))
				return false;
		
		return false;
	}
	
	public bool CanUpgrade(int carUpgrade)
	{
		int itemPrice = 0;
		// On success the price is deducted here, so calling this only to test affordability spends
		// the currency.
		itemPrice = CalculatePrice(carUpgrade);
		
		if(carUpgrade < (prices.Length - premiumCoinsUpgrade))
		{	
			//if we have enough coins!
			if (SingletonManager.Instance.CoinsEarned >= itemPrice)
			{
				SingletonManager.Instance.CoinsEarned -= itemPrice;
				return true;
			}
			else
			{
				// Purchase offers are made only on mobile; elsewhere the call just returns false.
				if(AppEventHandler.isiOSorAndroid)
					AskForCoinsPackage(itemPrice);
				return false;
			}
		}
		else if(carUpgrade >= (prices.Length - premiumCoinsUpgrade))
		{	//if we have enough nuts!
			// A level past the end of prices lands here with price 0, so it succeeds without
			// spending anything.
			if (SingletonManager.Instance.PremiumCoinsEarned >= itemPrice)
			{
				SingletonManager.Instance.PremiumCoinsEarned -= itemPrice;
				return true;
			}
			else
			{
				if(AppEventHandler.isiOSorAndroid)
					AskForNutsPackage(itemPrice);
				return false;
			}
		}
		
		return false;
	}	
	
	//ask to buy one of the packages, normal coins
	void AskForCoinsPackage(int price)
	{
		// Shortfall shown to the player: a price of 500 with 320 coins gives 180.
		int dif = price - SingletonManager.Instance.CoinsEarned;
		string[] identifiers = new string[] {
			"com.alletro.stunttruck.stackofcoins",
			"com.alletro.stunttruck.pileofcoins",
			"com.alletro.stunttruck.vaultofcoins"
		};
		
		// counter indexes both the package list and identifiers, so entry i of coins must be the
		// package sold as identifiers[i]. If no package covers the price, nothing is shown.
		for(int counter = 0; counter < SingletonManager.Instance.coinsPurchasesManager.coins.Length; counter ++)
		{
			//Compare if we could buy the item with the next package! so let's buy it!
			if(SingletonManager.Instance.CoinsEarned + SingletonManager.Instance.coinsPurchasesManager.coins[counter].numItems >= price)
			{
				if (AlleTro.Bridge.IsStoreLoaded) {
					AlleTro.Dialog dialog = AlleTro.Dialog.Create ("Not enough coins!", "You need "+ dif.ToString() +" more coins. Buy "+ SingletonManager.Instance.coinsPurchasesManager.coins[counter].numItems.ToString() + " for "+ AlleTro.Bridge.getProductLocalizedPrice(identifiers[counter]) +"?", "Buy", "Cancel");
					// Stored on the singleton so the dialog callback knows which product to buy.
					SingletonManager.Instance.PackageToBuy = identifiers[counter];
					dialog.OnComplete += OnBuyMoreCoinsDialogComplete;
				} else {
					// When the store is not ready, loading starts and a plain message replaces the
					// purchase offer.
					AlleTro.Bridge.loadStore();
					AlleTro.Bridge.showMessage ("Not enough coins!", "You need "+ dif.ToString() +" more coins. Buy more in the Store.");
				}
				break;
			}
		}
	}
	
	//ask to buy one of the packages, nuts coins
	void AskForNutsPackage(int price)
	{
		int dif = price - SingletonManager.Instance.PremiumCoinsEarned;
		
		string[] identifiers = new string[] {
			"com.alletro.stunttruck.bunchofnuts",
			"com.alletro.stunttruck.heapofnuts",
			"com.alletro.stunttruck.crateofnuts"
		};
		
		// Same selection as AskForCoinsPackage, over premiumCoins and the premium identifiers.
		for(int counter = 0; counter < SingletonManager.Instance.coinsPurchasesManager.premiumCoins.Length; counter ++)
		{
			//Compare if we could buy the item with the next package! so let's buy it!
			if(SingletonManager.Instance.PremiumCoinsEarned + SingletonManager.Instance.coinsPurchasesManager.premiumCoins[counter].numItems >= price)
			{
				if (AlleTro.Bridge.IsStoreLoaded) {
					AlleTro.Dialog dialog = AlleTro.Dialog.Create ("Not enough nuts!", "You need "+ dif.ToString() +" more nuts. Buy "+ SingletonManager.Instance.coinsPurchasesManager.premiumCoins[counter].numItems.ToString() + " for "+ AlleTro.Bridge.getProductLocalizedPrice(identifiers[counter]) +"?", "Buy", "Cancel");
					SingletonManager.Instance.PackageToBuy = identifiers[counter];
					// Shares the coin callback; the product comes from PackageToBuy either way.
					dialog.OnComplete += OnBuyMoreCoinsDialogComplete;
				} else {
					AlleTro.Bridge.loadStore();
					AlleTro.Bridge.showMessage ("Not enough nuts!", "You need "+ dif.ToString() +" more nuts. Buy more in the Store.");
				}
				break;
			}
		}
	}
	
	void OnBuyMoreCoinsDialogComplete (bool result)
	{
		// Cancel (false) does nothing; PlayerBuying is set before the purchase request is sent.
		if (result)
		{
			SingletonManager.Instance.PlayerBuying = true;
			AlleTro.Bridge.buyProduct(SingletonManager.Instance.PackageToBuy);
		}
	}
}
